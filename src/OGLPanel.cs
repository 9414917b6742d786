using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Tao.Platform.X11;

namespace Arkanoid
{
	/// <summary>
	/// The control the game is drawn on: its own GLX context, the frame loop and the input
	/// </summary>
	public class OGLPanel : Control
	{
		public bool CurserCaptured = false;
		private IntPtr mDisplay;
		private IntPtr mContext = IntPtr.Zero;
		private Timer mFrameTimer = new Timer();

		public OGLPanel()
		{
			SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque, true);
			mFrameTimer.Interval = 10;
			mFrameTimer.Tick += new EventHandler(OnFrame);
		}

		/// <summary>
		/// Makes the GL context current on the panel, sets the game up with the campaign and starts the frame loop
		/// </summary>
		public void Start(Campaign campaign)
		{
			mDisplay = (IntPtr) Type.GetType("System.Windows.Forms.XplatUIX11, System.Windows.Forms")
				.GetField("DisplayHandle", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			IntPtr visual = Glx.glXChooseVisual(mDisplay, 0, new int[] { Glx.GLX_RGBA, Glx.GLX_DOUBLEBUFFER, Glx.GLX_DEPTH_SIZE, 16, Glx.GLX_RED_SIZE, 1, Glx.GLX_GREEN_SIZE, 1, Glx.GLX_BLUE_SIZE, 1, 0 });
			mContext = Glx.glXCreateContext(mDisplay, visual, IntPtr.Zero, true);
			Glx.glXMakeCurrent(mDisplay, Handle, mContext);
			Globals.GameInstance.GameInit(mDisplay, ClientSize.Width, ClientSize.Height, campaign);
			Focus();
			mFrameTimer.Start();
		}

		/// <summary>
		/// One frame: update and draw the game unless it is paused
		/// </summary>
		private void OnFrame(object sender, EventArgs e)
		{
			if (Globals.GameInstance.Pause)
			{
				return;
			}
			Globals.GameInstance.GameUpdate(Globals.Timer.GetElapsedSeconds);
			Globals.GameInstance.GameRender();
			Glx.glXSwapBuffers(mDisplay, Handle);
		}

		/// <summary>
		/// Confines the cursor to the panel and hides it
		/// </summary>
		public void ClipCursorToPanel()
		{
			Cursor.Clip = RectangleToScreen(ClientRectangle);
			Cursor.Hide();
			CurserCaptured = true;
		}

		/// <summary>
		/// Lets the cursor go and shows it again
		/// </summary>
		public void FreeCursorFromPanel()
		{
			Cursor.Clip = Rectangle.Empty;
			Cursor.Show();
			CurserCaptured = false;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (mContext != IntPtr.Zero)
			{
				Globals.GameInstance.OnMouseMove(e.X, e.Y);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			if (!CurserCaptured)
			{
				ClipCursorToPanel();
			}
			Globals.GameInstance.OnMousePress(e.Button);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (mContext != IntPtr.Zero)
			{
				Globals.GameInstance.OnMouseRelease(e.Button);
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape && CurserCaptured)
			{
				FreeCursorFromPanel();
			}
			Globals.GameInstance.OnKeyPress(e.KeyCode);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			Globals.GameInstance.OnKeyRelease(e.KeyCode);
		}
	}
}
