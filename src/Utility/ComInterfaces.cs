using System;
using System.Runtime.InteropServices;

namespace FineReader.Setup.UI.Utility.ComInterfaces
{
    // Shell COM interfaces that CommandRunnerFromDesktopUser walks from the desktop window to the
    // shell's dispatch object. Only the members it calls are declared; the _VtblGap methods keep
    // the vtable slots of the methods before them.

    [ComImport, Guid("6D5140C1-7436-11CE-8034-00AA006009FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IServiceProvider
    {
        [PreserveSig]
        HRESULT QueryService([MarshalAs(UnmanagedType.LPStruct)] Guid guidService, [MarshalAs(UnmanagedType.LPStruct)] Guid riid, out IntPtr ppvObject);
    }

    [ComImport, Guid("000214E2-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellBrowser
    {
        // IOleWindow (2) and IShellBrowser from InsertMenusSB to SendControlMsg (10).
        void _VtblGap1_12();

        [PreserveSig]
        HRESULT QueryActiveShellView(out IntPtr ppshv);
    }

    [ComImport, Guid("000214E3-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellView
    {
        // IOleWindow (2) and IShellView from TranslateAccelerator to SelectItem (10).
        void _VtblGap1_12();

        [PreserveSig]
        HRESULT GetItemObject(SVGIO uItem, [MarshalAs(UnmanagedType.LPStruct)] Guid riid, out IntPtr ppv);
    }

    [ComImport, Guid("E7A1AF80-4D96-11CF-960C-0080C7F4EE85"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IShellFolderViewDual
    {
        object Application { [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }

    [ComImport, Guid("A4C6892C-3BA9-11D2-9DEA-00C04FB16162"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IShellDispatch2
    {
        [DispId(0x60030001)]
        void ShellExecute([MarshalAs(UnmanagedType.BStr)] string File, object vArgs, object vDir, object vOperation, object vShow);
    }

    public enum SVGIO : uint
    {
        SVGIO_BACKGROUND = 0
    }

    public enum ShellExecuteWindowsOptions
    {
        SW_SHOWMAXIMIZED = 3
    }
}
