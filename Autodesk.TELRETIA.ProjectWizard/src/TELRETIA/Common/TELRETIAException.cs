/*
 * Defines an internal exception whose constructors forward to Exception's matching ones.
 */
using System;

namespace TELRETIA.Common
{
  class TELRETIAException : Exception
  {
    public TELRETIAException()
      : base()
    {
    }

    public TELRETIAException(string message)
      : base(message)
    {
    }

    public TELRETIAException(string message, Exception inner)
      : base(message, inner)
    {
    }
  }
}
