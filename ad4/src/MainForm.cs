using System.Drawing;
using System.Windows.Forms;

namespace ad4
{
	/// <summary>
	/// ゲーム画面のフォーム（描画は DX.device_3d が行う）
	/// </summary>
	public class MainForm : Form
	{
		public MainForm()
		{
			StartPosition = FormStartPosition.Manual;
			BackColor = Color.Black;
		}
	}
}
