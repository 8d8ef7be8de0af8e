/*
 * Holds one late-bound COM object and calls its methods and properties by name through reflection.
 * The object comes from a ProgID, a CLSID string or an existing reference, and Release frees it
 * with Marshal.ReleaseComObject. Create and CreateClassId release any object already held before
 * making a new one. Every call goes through the three-argument Invoke, which returns null when no
 * object is held.
 */
using System;
using System.Reflection;

namespace TELRETIA.Common
{
    internal class COMObject
    {
        private Object ObjectRef;

        #region Constructors

        public COMObject()
        {
            ObjectRef = null;
        }

        public COMObject(string ProgId)
		{
            // The result of Create is ignored here, so a failed creation leaves Object null.
            Create(ProgId);
		}

        public COMObject(Object COMObject)
        {
            ObjectRef = COMObject;
        }

        #endregion Constructors

        #region Get Methods

        public Object Object
        {
            get
            {
                return ObjectRef;
            }
            set
            {
                ObjectRef = value;
            }
        }

        #endregion Get Methods

        #region Methods

        /// <summary>
        /// Releases the object and clears ObjectRef, so Object is null afterwards.
        /// </summary>
        public void Release()
        {
            if (ObjectRef != null)
                System.Runtime.InteropServices.Marshal.ReleaseComObject(ObjectRef);
            ObjectRef = null;
        }

        public bool Create(string ProgID)
        {
            // The held object is released first so that the replaced reference is not left
            // unreleased.
            if (ObjectRef != null)
                Release();
            // Any exception from the type lookup or activation is swallowed, and the method
            // returns false with no object held.
            try
            {
                Type t = Type.GetTypeFromProgID(ProgID);
                if (t != null)
                {
                    ObjectRef = Activator.CreateInstance(t);
                    if (ObjectRef != null)
                        return true;
                }
            }
            catch { ObjectRef = null; }

            return false;
        }
        
        public bool CreateClassId(string ClsID)
        {
            if (ObjectRef != null)
                Release();
            try
            {
                // A string that is not a valid GUID throws here, which the catch turns into a
                // false result.
                Guid id = new Guid(ClsID);
                Type t = Type.GetTypeFromCLSID(id);
                if (t != null)
                {
                    ObjectRef = Activator.CreateInstance(t);
                    if (ObjectRef != null)
                        return true;
                }
            }
            catch { ObjectRef = null; }

            return false;
        }

        public Object Invoke(string MethodName)
        {
            return Invoke(MethodName, 
                          BindingFlags.InvokeMethod, 
                          null);
        }

        public Object Get(string PropertyName)
        {
            return Invoke(PropertyName,
                          BindingFlags.GetProperty,
                          null);
        }

        public void Put(string PropertyName, Object Value)
        {
            // A property setter takes its new value as the single argument.
            Object[] args = new Object[] { Value };
            Invoke(PropertyName,
                   BindingFlags.SetProperty,
                   args);
        }

        public Object Invoke(string MethodName, params Object[] args)
        {
            return Invoke(MethodName,
                          BindingFlags.InvokeMethod, 
                          args);
        }

        public Object Invoke(string Name, BindingFlags bindingFlags, params Object[] args)
        {
            // With no object held, calls return null instead of throwing; exceptions from
            // InvokeMember itself are not caught here.
            if (ObjectRef == null)
                return null;

            return ObjectRef.GetType().InvokeMember(Name, bindingFlags, null, ObjectRef, args);
        }

        #endregion Methods
    }
}
