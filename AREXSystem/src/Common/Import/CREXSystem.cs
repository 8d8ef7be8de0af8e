/*
 * Declares entry points in the native CREXSystem.dll and the structures passed to them, with
 * strings marshalled as COM BSTRs. ProcessMainWindow is the one managed helper; it returns the
 * host process's main window handle for either process bitness.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace TELRETIA.Common.Import
{
  public static class CREXSystem
  {
    [DllImport("CREXSystem.dll", EntryPoint = "TELRETIA")]
    public static extern void TELRETIA([MarshalAs(UnmanagedType.BStr)] string s);

    [DllImport("CREXSystem.dll", EntryPoint = "TELRETIA_Initialize")]
    public static extern void TELRETIA_Initialize(InitializeData Data);

    [DllImport("CREXSystem.dll", EntryPoint = "TELRETIA_UnInitialize")]
    public static extern void TELRETIA_UnInitialize();

    /// <summary>
    /// Data is passed by reference, so the native side can write into its fields.
    /// </summary>
    [DllImport("CREXSystem.dll", EntryPoint = "TELRETIA_DescriptionFromKey")]
    public static extern int TELRETIA_DescriptionFromKey(ref DescrFromKeyData Data, int WithKeyTypeID, long Iterator);

    [DllImport("CREXSystem.dll", EntryPoint = "TELRETIA_Verify")]
    public static extern int TELRETIA_Verify(VerifyData Data);

    [DllImport("CREXSystem.dll", EntryPoint = "TELRETIA_ShowKenTra")]
    public static extern void TELRETIA_ShowKenTra();

    [DllImport("CREXSystem.dll", EntryPoint = "TELRETIA_Refresh")]
    public static extern void TELRETIA_Refresh();

    [DllImport("CREXSystem.dll", EntryPoint = "REXU_ProcessMainWindow")]
    public static extern int REXU_ProcessMainWindow(int Id);

    /// <summary>
    /// In a 32-bit process the native REXU_ProcessMainWindow looks up the handle from the process
    /// id and returns it as an int. In a 64-bit process the managed MainWindowHandle is used, and
    /// any other pointer size gives IntPtr.Zero.
    /// </summary>
    public static IntPtr ProcessMainWindow()
    {
      if (IntPtr.Size == 4)
      {
        return new IntPtr(REXU_ProcessMainWindow(Process.GetCurrentProcess().Id));
      }

      if (IntPtr.Size == 8)
      {
        return Process.GetCurrentProcess().MainWindowHandle;
      }

      return IntPtr.Zero;
    }

    public struct DescrFromKeyData
    {
      [MarshalAs(UnmanagedType.BStr)]
      public string UserPers;
      [MarshalAs(UnmanagedType.BStr)]
      public string UserName;
      [MarshalAs(UnmanagedType.BStr)]
      public string UserNo;
      [MarshalAs(UnmanagedType.BStr)]
      public string KeyTypeID;
      public int Country;
      /// <summary>
      /// A C# long is 64 bits, so the native layout must use a 64-bit field here and for the
      /// Iterator parameter.
      /// </summary>
      public long KeyID;
    }

    public struct InitializeData
    {
      public int Lang;
      [MarshalAs(UnmanagedType.BStr)]
      public string BinDir;
      [MarshalAs(UnmanagedType.BStr)]
      public string ResDir;
      [MarshalAs(UnmanagedType.BStr)]
      public string ProtDir;
      public int TestOnly;
    }

    /// <summary>
    /// Passed by value to TELRETIA_Verify, so results come back only through its int return value.
    /// </summary>
    public struct VerifyData
    {
      public int Code;
      public int CheckType;
      public int ProductID;
      public int CheckID;
      public int VerifParam;
      public double Version;
    }

    public enum CheckType
    {
      KEY = 0,
      PROT = 1,
      TRIAL = 2,
      ANYTRIAL = 3,
      UPDATE = 4,
      TELRETIA = 5,
      REXVER = 6
    }
  }
}
