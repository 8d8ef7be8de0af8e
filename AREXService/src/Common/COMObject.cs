/*
 * Wraps one late-bound COM object reference, created from a ProgID or CLSID string or adopted as
 * an existing object, and forwards method calls and property reads and writes to it through
 * reflection. Each create call first releases any object already held, so at most one reference is
 * owned at a time, and Release frees it and clears the field.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace TELRETIA.Common
{
    internal class COMObject
    {
        /// <summary>
        /// Null means nothing is held, and Invoke then returns null instead of calling.
        /// </summary>
        private Object ObjectRef;

        //Constructor
        public COMObject()
        {
            ObjectRef = null;
        }

        public COMObject(string ProgId)
        {
            Create(ProgId);
        }

        public COMObject(Object COMObject)
        {
            ObjectRef = COMObject;
        }

        //Property
        public object Object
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

        //Release
        public void Release()
        {
            // The null guard lets Release be called repeatedly, and clearing the field afterwards
            // prevents a second ReleaseComObject on the same reference.
            if (ObjectRef != null)
            {
                Marshal.ReleaseComObject(ObjectRef);
                ObjectRef = null;
            }
        }

        public bool Create(string ProgID)
        {
            // Releasing first means a failed create leaves the wrapper empty rather than still
            // holding the previous object.
            if (ObjectRef != null) { Release(); }
            try
            {
                Type objType = Type.GetTypeFromProgID(ProgID);
                if (objType != null)
                {
                    ObjectRef = Activator.CreateInstance(objType);
                    if (ObjectRef != null) { return true; }
                }
            }
            catch
            {
                // Any exception from type lookup or activation is swallowed and reported only as
                // false.
                ObjectRef = null;
            }
            return false;
        }

        public bool CreateClassId(string ClsID)
        {
            if (ObjectRef != null) { Release(); }
            try
            {
                System.Guid guid = new System.Guid(ClsID);
                // With throwOnError false an unknown CLSID gives null instead of throwing, while a
                // malformed GUID string throws in the Guid constructor and ends in the catch.
                Type objType = Type.GetTypeFromCLSID(guid, false);
                if (objType != null)
                {
                    ObjectRef = Activator.CreateInstance(objType);
                    if (ObjectRef != null) { return true; }
                }
            }
            catch
            {
                ObjectRef = null;
            }
            return false;
        }

        public object Invoke(string MethodName)
        {
            return Invoke(MethodName, BindingFlags.InvokeMethod, null);
        }

        public object Get(string PropertyName)
        {
            return Invoke(PropertyName, BindingFlags.GetProperty, null);
        }

        public void Put(string PropertyName, object Value)
        {
            // A property set passes its value as a one-element argument array.
            Invoke(PropertyName, BindingFlags.SetProperty, new object[1] { Value });
        }

        public object Invoke(string MethodName, params object[] args)
        {
            return Invoke(MethodName, BindingFlags.InvokeMethod, args);
        }

        public object Invoke(string Name, BindingFlags bindingFlags, params object[] args)
        {
            if (ObjectRef == null) { return null; }
            // Unlike the create methods, nothing here catches exceptions from the member call, so
            // they reach the caller.
            return ObjectRef.GetType().InvokeMember(Name, bindingFlags, null, ObjectRef, args);
        }
    }
}
