using System.Windows.Forms;

namespace Arkanoid
{
	/// <summary>
	/// SKELETON
	/// </summary>
	public class Arkanoid : Form
	{
		public OGLPanel OGLPanel;
	}

	public class OGLPanel : Control
	{
		public bool CurserCaptured;
		public void FreeCursorFromPanel() { }
		public void ClipCursorToPanel() { }
	}
}
