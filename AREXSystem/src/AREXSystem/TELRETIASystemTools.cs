/*
 * Hands out lazily built progress objects: a plain progress, a progress task on a background
 * thread, and a progress thread. Each one is cached in a static field, so all instances share
 * them.
 */
using System;

using TELRETIA.Common.Import;
using Autodesk.TELRETIA.Common;

namespace TELRETIA.AREXSystem
{
  public class TELRETIASystemTools : IREXSystemTools
  {
    private TELRETIAContext fContext;

    //references
    private static IREXProgress fProgress = null;
    private static IREXProgress fProgressTask = null;
    private static TELRETIAProgressThread fProgressThread = null;

    private TELRETIASystem fSystem;

    public TELRETIASystemTools(TELRETIASystem System)
    {
      // A new instance clears the cached plain progress and progress thread, so the next read
      // builds fresh ones; the cached progress task is kept.
      fProgress = null;
      fProgressThread = null;

      fSystem = System;
    }
        


    #region IREXSystemTools
    //
    //  Public properties
    //
    public TELRETIAContext Context
    {
      get
      {
        return this.fContext;
      }
      set
      {
        this.fContext = value;
      }
    }
    /// <summary>
    /// Returns the same cached object as Prograss.
    /// </summary>
    public IREXProgress Progress
    {
      get
      {
        return Prograss;
      }
    }
    public IREXProgressThread ProgressThread
    {
      get
      {
        return this.PrograssThread;
      }
    }
    public IREXProgress Prograss
    {
      get
      {
        // Built with the system of the first instance that reads it, since the cache is static.
        if (fProgress == null)
        {
          fProgress = new TELRETIAProgress(fSystem);
        }

        return fProgress;
      }
    }
    public IREXProgress ProgressTask
    {
      get
      {
        if (fProgressTask == null)
        {
          fProgressTask = new TELRETIAProgressTask(fSystem);
        }

        return fProgressTask;
      }
    }

    public IREXProgressThread PrograssThread
    {
      get
      {
        if (fProgressThread == null)
        {
          fProgressThread = new TELRETIAProgressThread(fSystem);
        }

        return fProgressThread;
      }
    }
    #endregion
  }
}
