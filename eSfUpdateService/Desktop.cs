using System;
using System.Runtime.InteropServices;

namespace eSfUpdateService
{
    [Flags]
    public enum WindowStationAccessRight : uint
    {
        WINSTA_ACCESSCLIPBOARD = 0x00000004,
        WINSTA_ACCESSGLOBALATOMS = 0x00000020,
        WINSTA_ALL_ACCESS = 0x0000037F,
        WINSTA_CREATEDESKTOP = 0x00000008,
        WINSTA_ENUMDESKTOPS = 0x00000001,
        WINSTA_ENUMERATE = 0x00000100,
        WINSTA_EXITWINDOWS = 0x00000040,
        WINSTA_READATTRIBUTES = 0x00000002,
        WINSTA_READSCREEN = 0x00000200,
        WINSTA_WRITEATTRIBUTES = 0x00000010
    } // WindowStationAccessRight

    public enum OpenDesktopFlag : uint
    {
        DF_NONE = 0,
        DF_ALLOWOTHERACCOUNTHOOK = 0x00000001
    } // OpenDesktopFlag

    [Flags]
    public enum DesktopAccessRight : uint
    {
        DESKTOP_CREATEMENU = 0x00000004,
        DESKTOP_CREATEWINDOW = 0x00000002,
        DESKTOP_ENUMERATE = 0x00000040,
        DESKTOP_HOOKCONTROL = 0x00000008,
        DESKTOP_JOURNALPLAYBACK = 0x00000020,
        DESKTOP_JOURNALRECORD = 0x00000010,
        DESKTOP_READOBJECTS = 0x00000001,
        DESKTOP_SWITCHDESKTOP = 0x00000100,
        DESKTOP_WRITEOBJECTS = 0x00000080
    } // DesktopAccessRight

    /// <summary>
    /// Access metods to unmanaged code from dll User32.dll 
    /// </summary>
    public static class User32DLL
    {
        /// <summary>
        /// Returns a handle to the desktop window. The desktop window covers the entire screen. The desktop window is the area on top of which other windows are painted. 
        /// To learn more see MSDN:  http://msdn.microsoft.com/en-us/library/windows/desktop/ms633504(v=vs.85).aspx
        /// </summary>
        /// <returns>The return value is a handle to the desktop window.</returns>
        [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetDesktopWindow();

        /// <summary>
        /// Retrieves a handle to the current window station for the calling process. 
        /// To learn more see MSDN:  http://msdn.microsoft.com/en-us/library/windows/desktop/ms683228(v=vs.85).aspx
        /// </summary>
        /// <returns>The return value is the handle of the window station.</returns>
        [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetProcessWindowStation();

        /// <summary>
        /// Retrieves a handle to the desktop assigned to the specified thread. 
        /// To learn more see MSDN:  http://msdn.microsoft.com/en-us/library/windows/desktop/ms683225(v=vs.85).aspx
        /// </summary>
        /// <param name="dwThread">Identifier of the thread for which the desktop handle is to be retrieved.</param>
        /// <returns>If the function succeeds, the return value is the handle of the object associated with the specified thread. 
        ///          If an error occurs or the thread has no desktop, the return value is NULL.</returns>
        [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr GetThreadDesktop(uint dwThread);

        /// <summary>
        /// Opens the specified window station. 
        /// To learn more see MSDN:  http://msdn.microsoft.com/en-us/library/windows/desktop/ms690501(v=vs.85).aspx
        /// </summary>
        /// <param name="lpszWinSta">The name of the window station to be opened.</param>
        /// <param name="fInherit">This parameter is ignored.</param>
        /// <param name="dwDesiredAccess">The access to the window station.</param>
        /// <returns>If the function succeeds, the return value is the handle to the specified window station. 
        ///          If the function fails, the return value is NULL.</returns>
        [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr OpenWindowStation(string lpszWinSta, bool fInherit, WindowStationAccessRight dwDesiredAccess);

        /// <summary>
        /// Assigns the specified window station to the calling process. This enables the process to access objects, such as the clipboard, that are associated with the window station.
        /// To learn more see MSDN:  http://msdn.microsoft.com/en-us/library/windows/desktop/ms687099(v=vs.85).aspx
        /// </summary>
        /// <param name="hWinSta">Handle to the window station to be assigned to the calling process.</param>
        /// <returns>If the function succeeds, the return value is a handle to the previous window station associated with the calling process.
        ///          If the function fails, the return value is NULL.</returns>
        [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr SetProcessWindowStation(IntPtr hWinSta);

        /// <summary>
        /// Closes an open window station handle.
        /// To learn more see MSDN:  http://msdn.microsoft.com/en-us/library/windows/desktop/ms686263(v=vs.85).aspx
        /// </summary>
        /// <param name="hWinSta">Handle to the window station to be closed.</param>
        /// <returns>If the function succeeds, the return value is nonzero.
        ///          If the function fails, the return value is zero.</returns>
        [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CloseWindowStation(IntPtr hWinSta);

        /// <summary>
        /// Opens the specified desktop object.
        /// To learn more see MSDN:  http://msdn.microsoft.com/en-us/library/windows/desktop/ms682078(v=vs.85).aspx
        /// </summary>
        /// <param name="lpszDesktop">Pointer to pointer to a null-terminated string specifying the name of the desktop to be opened.</param>
        /// <param name="dwFlags">Flags to control desktop hooks.</param>
        /// <param name="fInherit">This parameter is ignored.</param>
        /// <param name="dwDesiredAccess">Access to the desktop.</param>
        /// <returns>If the function succeeds, the return value is the handle to the newly opened desktop object.
        ///          If the function fails, the return value is NULL.</returns>
        [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr OpenDesktop(string lpszDesktop, OpenDesktopFlag dwFlags, bool fInherit, DesktopAccessRight dwDesiredAccess);

        /// <summary>
        /// Closes an open handle to a desktop object.
        /// To learn more see MSDN:  http://msdn.microsoft.com/en-us/library/windows/desktop/ms682355(v=vs.85).aspx
        /// </summary>
        /// <param name="hDesktop">Handle to the desktop to be closed.</param>
        /// <returns>If the function succeeds, the return value is nonzero.
        ///          If the function fails, the return value is zero.</returns>
        [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CloseDesktop(IntPtr hDesktop);

        /// <summary>
        /// Assigns the specified desktop to the calling thread. All subsequent operations on user objects performed by the calling thread will occur on the specified desktop.
        /// To learn more see MSDN:  http://msdn.microsoft.com/en-us/library/windows/desktop/ms687096(v=vs.85).aspx
        /// </summary>
        /// <param name="hDesktop">Handle to the desktop to be assigned to the calling thread.</param>
        /// <returns>If the function succeeds, the return value is nonzero.
        ///          If the function fails, the return value is zero.</returns>
        [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool SetThreadDesktop(IntPtr hDesktop);
    }
}
