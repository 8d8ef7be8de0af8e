namespace Autodesk.Common.DTabControlSelector
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    // -----------------------------------------------------------------------------------------

    //*******************************************************************************************
    //Class    : ConnectionPoint
    //Function : ConnectionPoint implements a single connections between the event sink and the 
    //           event source. Single in this case means that this connection point is capable 
    //           of connecting a single event source (client) to exactly one event sink.
    //*******************************************************************************************
    
  [ComVisible(false)]
  public class ConnectionPoint : IConnectionPoint
  {
      /// <summary>Gets the callbacks</summary>
      public ITabControlSelectorCallbacks Callbacks
      {
          get { return callbacks; }
      }

      /// <summary>Constructor</summary>
      /// <param name="cpc">An IConnectionPointContainer</param>
      public ConnectionPoint(IConnectionPointContainer cpc)
      {
          connectionPointContainer = cpc;
      }

      /// <summary>This is used by Event source to create the connection between the client
      /// entries fires the method. We assume that there can be only one client, the .NET type library
      /// importer of this serves as the client. Therefore the pUnkSink is cast to the .NET source interface.</summary>
      /// <param name="pUnkSink">IUnknown of client </param>
      /// <param name="pdwCookie">Cookie as identified</param>
      public void Advise(object pUnkSink, out int pdwCookie)
      {
          // Only one sink is held, so a second Advise replaces the first one. The cast throws if
          // the sink does not implement ITabControlSelectorCallbacks.
          callbacks = (ITabControlSelectorCallbacks)pUnkSink;
          // The cookie is always 1, because there is only one connection to identify.
          pdwCookie = 1;
      }

      /// <summary>It enumerates the clients that wants to connect.</summary>
      /// <param name="ppEnum">Out parameter for enumeration object</param>
      public void EnumConnections(out IEnumConnections ppEnum)
      {
          throw new Exception("The method or operation is not implemented.");
      }

      /// <summary>It simply returns GUID that we support all the methods defs of the GUID</summary>
      /// <param name="pIID">Interface ID</param>
      public void GetConnectionInterface(out Guid pIID)
      {
          // The GUID of the callback interface, which FindConnectionPoint matches on.
          pIID = typeof(ITabControlSelectorCallbacks).GUID;
      }

      /// <summary>It returns the parent connection object that contains this connection point.
      /// In our implementation it is just a reference to our application class.</summary>
      /// <param name="ppCPC">Out parameter for connection point container</param>
      public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
      {
          ppCPC = connectionPointContainer;
      }
      
      /// <summary>It destroys a connection formed previously. In our case we use hard-coded cookie
      /// value to represent the connection information.</summary>
      /// <param name="dwCookie">Cookie of the client it validates and then releases the reference.</param>
      public void Unadvise(int dwCookie)
      {
          // Any cookie other than the one Advise hands out is ignored, and the sink is kept.
          if (dwCookie == 1)
          {
              callbacks = null;
          }
      }

      private ITabControlSelectorCallbacks callbacks;
      private IConnectionPointContainer connectionPointContainer;
  }
}
