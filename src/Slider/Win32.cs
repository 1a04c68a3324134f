/*
 * Native Windows entry points and structures for the slider and dialog code: visual-style drawing,
 * window geometry and parenting, common file dialogs, registry keys and message sending or
 * peeking. RECT, OPENFILENAME, OFNOTIFY and MSG lay out their fields in declaration order,
 * matching the native structures the calls read and fill. Callers build these managed objects,
 * pass them to the extern methods, and read back any fields the calls write. The constants are
 * Windows mouse-button message ids that callers compare against or send.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using System.Drawing;

namespace DRAVEVIO.Robotics.RSPP.Machining.Slider
{
	public class Win32
	{
		#region Structures for Calling Unmanaged Code in Win32

		//The RECT structure defines the upper-left and lower-right corners of a rectangle.
		//http://www.pinvoke.net/default.aspx/Structures/RECT.html
		[StructLayout(LayoutKind.Sequential)]
		internal struct RECT
		{
			/// <summary>
			/// The x-coordinate of the upper-left corner of the rectangle.
			/// </summary>
			public int left;
			/// <summary>
			/// The y-coordinate of the upper-left corner of the rectangle.
			/// </summary>
			public int top;
			/// <summary>
			/// The x-coordinate of the lower-right corner of the rectangle.
			/// </summary>
			public int right;
			/// <summary>
			/// The y-coordinate of the lower-right corner of the rectangle.
			/// </summary>
			public int bottom;

			/// <summary>
			/// Takes a width and height and converts them to edges. For example, left 10, top 5,
			/// width 30, height 20 gives right 40 and bottom 25.
			/// </summary>
			public RECT(int left, int top, int width, int height)
			{
				this.left = left;
				this.top = top;
				this.right = left + width;
				this.bottom = top + height;
			}

			/// <summary>
			/// Copies the edges directly, because Rectangle.Right and Bottom are already left+width
			/// and top+height.
			/// </summary>
			public RECT(System.Drawing.Rectangle rect)
			{
				this.left = rect.Left;
				this.top = rect.Top;
				this.right = rect.Right;
				this.bottom = rect.Bottom;
			}

			/// <summary>
			/// Converts back to a managed Rectangle from the four edges, the reverse of the
			/// constructor above.
			/// </summary>
			public System.Drawing.Rectangle Rectangle
			{
				get
				{
					return Rectangle.FromLTRB(this.left, this.top, this.right, this.bottom);
				}
			}
		}

		#endregion

		#region Methods for Calling Unmanaged Code in Win32

		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode, EntryPoint = "OpenThemeData", ExactSpelling = true)]
		internal static extern IntPtr OpenThemeData(IntPtr hWnd, System.String classList);

		/// <summary>
		/// Two overloads share one native entry point. One returns the content rectangle through
		/// out RECT, and the other takes an int in that position.
		/// </summary>
		[DllImport("uxtheme", EntryPoint = "DrawThemeEdge", ExactSpelling = true)]
		internal static extern int DrawThemeEdge(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pDestRect, uint egde, uint flags, out RECT pRect);
		[DllImport("uxtheme", EntryPoint = "DrawThemeEdge", ExactSpelling = true)]
		internal static extern int DrawThemeEdge(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pDestRect, uint egde, uint flags, int pRect);
		[DllImport("uxtheme", EntryPoint = "DrawThemeBackground", ExactSpelling = true)]
		internal static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pRect, ref RECT pClipRect);

		[DllImport("uxtheme", EntryPoint = "IsAppThemed", ExactSpelling = true)]
		internal static extern int IsAppThemed();
        
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, EntryPoint = "GetModuleHandle")]
		internal static extern IntPtr GetModuleHandle(String modName);

		/// <summary>
		/// OPENFILENAME is a class, so it is passed by reference. [In, Out] copies fields the
		/// dialog writes, such as Flags and offsets, back into the managed object.
		/// </summary>
		[DllImport("comdlg32.dll", CharSet = CharSet.Auto, EntryPoint = "GetOpenFileName")]
		internal static extern bool GetOpenFileName([In, Out] OPENFILENAME ofn);

		[DllImport("comdlg32.dll", CharSet = CharSet.Auto, EntryPoint = "GetSaveFileName")]
		internal static extern bool GetSaveFileName([In, Out] OPENFILENAME ofn);

		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "GetParent", ExactSpelling = true)]
		internal static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "IsChild", ExactSpelling = true)]
		internal static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);

		//http://www.pinvoke.net/default.aspx/user32.GetWindowRect
		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "GetWindowRect", ExactSpelling = true)]
		internal static extern bool GetWindowRect(IntPtr hWnd, [In, Out] ref RECT rect);


		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "GetClientRect", ExactSpelling = true)]
		internal static extern bool GetClientRect(IntPtr hWnd, [In, Out] ref RECT rect);


		/// <summary>
		/// X, Y, cx and cy are applied according to uFlags, and hWndInsertAfter sets the z-order
		/// position.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetWindowPos")]
		internal static extern bool SetWindowPos(
			  IntPtr hWnd,           // window handle
			  IntPtr hWndInsertAfter,    // placement-order handle
			  int X,         // horizontal position
			  int Y,         // vertical position
			  int cx,       // width
			  int cy,       // height
			  uint uFlags);  // window positioning flags

		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SetParent", ExactSpelling = true)]
		internal static extern IntPtr SetParent(IntPtr hWnd, IntPtr hWndParent);

		/// <summary>
		/// SendMessage returns only after the target window has processed the message. PostMessage
		/// below queues it and returns at once.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		internal static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Redirects a predefined registry root to another open key until it is overridden again.
		/// </summary>
		[DllImport("advapi32.dll", SetLastError = true)]
		internal static extern int RegOverridePredefKey(IntPtr hKey, IntPtr hNewHKey);

		[DllImport("advapi32.dll", SetLastError = true)]
		internal static extern int RegCreateKey(IntPtr hKey, String subKey, ref IntPtr hKeyNew);

		[DllImport("advapi32.dll", SetLastError = true)]
		internal static extern int RegCloseKey(IntPtr hKey);

		/// <summary>
		/// cbData is the data size in bytes. One overload sends an int array, the other a string.
		/// </summary>
		[DllImport("advapi32.dll", CharSet = CharSet.Auto)]
		internal static extern int RegSetValueEx(IntPtr hKey, String lpValueName, int Reserved, int dwType, int[] lpData, int cbData);

		[DllImport("advapi32.dll", CharSet = CharSet.Auto)]
		internal static extern int RegSetValueEx(IntPtr hKey, String lpValueName, int Reserved, int dwType, String lpData, int cbData);

		[DllImport("advapi32.dll", CharSet = CharSet.Auto)]
		internal static extern int RegDeleteKey(IntPtr hKey, String lpSubKey);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetDlgItem(IntPtr hWnd, int ctlID);

		[DllImport("user32.dll")]
		public static extern bool RedrawWindow(IntPtr hWnd, [In]IntPtr lprcUpdate, IntPtr hrgnUpdate, uint flags);

		/// <summary>
		/// Fills msg from the thread's queue. remove decides whether the message is taken off the
		/// queue or left there.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool PeekMessage([In, Out] ref MSG msg, IntPtr hwnd, int msgMin, int msgMax, int remove);

		#endregion

		#region Constants

		/// <summary>
		/// Mouse-down messages for the client area. The NC variants are the same buttons pressed
		/// over the non-client area, such as the caption.
		/// </summary>
		internal const int WM_LBUTTONDOWN = 0x0201;
		internal const int WM_NCLBUTTONDOWN = 0x00A1;
		internal const int WM_RBUTTONDOWN = 0x0204;
		internal const int WM_NCRBUTTONDOWN = 0x00A4;

		#endregion

		#region Class Helpers

		public delegate IntPtr FileDlgHookProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		//Only for Explorer style dialogs.
		[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		public class OPENFILENAME
		{
			/// <summary>
			/// The common dialog API requires this size field before the call. The constructor sets
			/// it.
			/// </summary>
			public int lStructSize;
			public IntPtr hwndOwner = IntPtr.Zero;
			public IntPtr hInstance = IntPtr.Zero;
			public string lpstrFilter = null;
			public IntPtr lpstrCustomFilter = IntPtr.Zero;
			public int nMaxCustFilter = 0;
			public int nFilterIndex = 0;
			/// <summary>
			/// The caller must point this at a buffer of at least nMaxFile characters, which the
			/// dialog fills with the chosen path.
			/// </summary>
			public IntPtr lpstrFile;
			public int nMaxFile = 260;
			public IntPtr lpstrFileTitle = IntPtr.Zero;
			public int nMaxFileTitle = 0;
			public string lpstrInitialDir = null;
			public string lpstrTitle = null;
			public int Flags = 0;
			public short nFileOffset = 0;
			public short nFileExtension = 0;
			public string lpstrDefExt = null;
			public IntPtr lCustData = IntPtr.Zero;
			/// <summary>
			/// Marshalled as a native function pointer. The delegate must stay referenced while the
			/// dialog runs, or it may be collected.
			/// </summary>
			public FileDlgHookProc lpfnHook = null;
			public string lpTemplateName = null;
			public IntPtr pvReserved = IntPtr.Zero;
			public int dwReserved = 0;
			public int FlagsEx = 0;

			public OPENFILENAME()
			{
				this.lStructSize = Marshal.SizeOf(typeof(OPENFILENAME));
			}

		}//EOC OPENFILENAME

		//For Explorer style dialogs
		[StructLayout(LayoutKind.Sequential)]
		public class OFNOTIFY
		{
			/// <summary>
			/// The first three fields flatten the notification header: sending window, control id
			/// and notification code.
			/// </summary>
			public IntPtr hdr_hwndFrom; // Window handle to the Dialog
			public int hdr_idFrom;
			public int hdr_code; // Identifies the message.  We will use CDN_FILEOK for the "OK" or "Open" button
			public IntPtr lpOFN; // pointer to the OpenFileName struct
			public IntPtr pszFile;  // Pointer to the first file
		}//EOC OFNOTIFY

		/// <summary>
		/// Filled by PeekMessage. pt_x and pt_y hold the cursor position as two separate ints
		/// instead of a nested point.
		/// </summary>
		public struct MSG
		{
			public IntPtr hwnd;
			public int message;
			public IntPtr wParam;
			public IntPtr lParam;
			public int time;
			public int pt_x;
			public int pt_y;
		};

		#endregion
	}
}
