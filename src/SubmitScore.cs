using System.Windows.Forms;

namespace Arkanoid
{
	/// <summary>
	/// SKELETON
	/// </summary>
	public class SubmitScore : Form
	{
		public SubmitScore(int points, Campaign campaign) { }
	}
}
