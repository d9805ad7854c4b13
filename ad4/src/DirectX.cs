/*
 * Wraps the Direct3D device, its fonts and textures, and DirectX audio clips for the game, and
 * derives AES key material for Program. SetDeviceD3D must run first to fill pp and size the form,
 * then CreateDeviceD3D builds device_3d from pp; CreateFont and LoadImageFile both need that
 * device. The load methods store into the tex_*, bgm and se arrays, which this class does not
 * allocate, and the int-returning methods signal most failures with negative codes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.AudioVideoPlayback;

namespace ad4
{
	/// <summary>
	/// Direct3D とサウンドのラッパ（Program から DX として使う）
	/// </summary>
	public class DirectX
	{
		public double dbl_zoom = 1.0d;										//表示倍率（1280x720 を 1.0 とする）

		public Device device_3d;											//Direct3D デバイス
		public PresentParameters pp = new PresentParameters();				//デバイスのパラメータ
		public Sprite sprite;												//スプライト

		public Texture[] tex_sys;											//システム画像
		public Texture[] tex_cha;											//キャラクタ画像
		public Texture[] tex_bgi;											//背景画像

		public Microsoft.DirectX.Direct3D.Font[] font;						//明朝フォント（添字はピクセルサイズ）
		public Microsoft.DirectX.Direct3D.Font[] font_goth;				//ゴシックフォント（添字はピクセルサイズ）

		public Audio[] bgm;													//BGM
		public Audio[] se;													//効果音
		public string[] bgm_eff;											//BGM 演出
		public string[] se_eff;												//効果音 演出
		public string[] bgm_eff_keep;										//BGM 演出保持
		public bool[] bgm_play;												//BGM 再生中
		public bool[] se_play;												//効果音 再生中

		//画像・音声の置き場所（種別ごと）
		private static readonly string[] str_dir_img = { "./objects/sys00/sys03/", "./objects/sys00/sys01/", "./objects/sys00/sys02/" };
		/// <summary>
		/// Indexed by the type argument: for images the lookup happens before the try block, so a
		/// bad type throws, while for sounds it happens inside it and yields -1.
		/// </summary>
		private static readonly string[] str_dir_snd = { "./objects/sys10/sys11/", "./objects/sys10/sys12/" };

		private const int FONT_SIZE_MAX = 100;								//フォントを用意する最大ピクセルサイズ

		/// <summary>
		/// デバイスのパラメータとフォームのクライアントサイズを設定する
		/// win_size 1: 1280x720、2: 1024x576、full: 画面全体
		/// </summary>
		public int SetDeviceD3D(MainForm form_in, int win_size, bool full, out MainForm form_out)
		{
			form_out = form_in;
			Size size;

			// Full screen takes the primary screen size whatever win_size is; a win_size other
			// than 1 or 2 is only rejected in windowed mode, and that -1 leaves pp and the form
			// untouched.
			if (full) size = Screen.PrimaryScreen.Bounds.Size;
			else if (win_size == 1) size = new Size(1280, 720);
			else if (win_size == 2) size = new Size(1024, 576);
			else return -1;

			pp.Windowed = !full;
			pp.SwapEffect = SwapEffect.Discard;
			pp.BackBufferWidth = size.Width;
			pp.BackBufferHeight = size.Height;

			if (full) form_out.Location = Point.Empty;
			form_out.ClientSize = size;

			return 0;
		}

		/// <summary>
		/// Direct3D デバイスを作成する
		/// </summary>
		public int CreateDeviceD3D(MainForm form_in, bool full, out MainForm form_out)
		{
			form_out = form_in;
			pp.Windowed = !full;

			try {
				device_3d = new Device(0, DeviceType.Hardware, form_out, CreateFlags.SoftwareVertexProcessing, pp);
			}
			catch (Exception) {
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// ピクセルサイズごとのフォントを作成する
		/// </summary>
		public void CreateFont()
		{
			font = new Microsoft.DirectX.Direct3D.Font[FONT_SIZE_MAX + 1];
			font_goth = new Microsoft.DirectX.Direct3D.Font[FONT_SIZE_MAX + 1];

			for (int i = 0; i <= FONT_SIZE_MAX; i++) {
				// Math.Max gives index 0 a 1-pixel font, since a zero size would be rejected;
				// every other index equals its pixel size.
				font[i] = new Microsoft.DirectX.Direct3D.Font(device_3d, new System.Drawing.Font(FontFamily.GenericSerif, Math.Max(i, 1), GraphicsUnit.Pixel));
				font_goth[i] = new Microsoft.DirectX.Direct3D.Font(device_3d, new System.Drawing.Font(FontFamily.GenericSansSerif, Math.Max(i, 1), GraphicsUnit.Pixel));
			}
		}

		/// <summary>
		/// 画像ファイルを読み込む　種別 0: システム、1: キャラクタ、2: 背景
		/// 戻り値 0: 成功、-1: ファイルなし、-2: 読み込み失敗
		/// </summary>
		public int LoadImageFile(int num, int type, string file)
		{
			string path = str_dir_img[type] + file;
			if (!File.Exists(path)) return -1;

			Texture tex;
			try {
				using (Bitmap bmp = new Bitmap(path)) tex = new Texture(device_3d, bmp, Usage.None, Pool.Managed);
			}
			catch (Exception) {
				return -2;
			}

			if (type == 0) tex_sys[num] = tex;
			else if (type == 1) tex_cha[num] = tex;
			else tex_bgi[num] = tex;

			return 0;
		}

		/// <summary>
		/// 音声ファイルを読み込む　種別 0: BGM、1: 効果音
		/// 戻り値 0: 成功、-1: 読み込み失敗
		/// </summary>
		public int LoadSoundFile(int num, int type, string file)
		{
			Audio snd;
			try {
				snd = new Audio(str_dir_snd[type] + file);
			}
			catch (Exception) {
				return -1;
			}

			if (type == 0) bgm[num] = snd;
			else se[num] = snd;

			return 0;
		}

		/// <summary>
		/// size 以上で最小の2のべき乗と、元の大きさに対するその比率を返す
		/// </summary>
		public void Get2ndPower(int size, out int pow2, out double ratio)
		{
			// Doubles from 1 until it reaches size: size 600 gives 1024 and ratio 1024/600 ≈
			// 1.707; a size of 1 or less leaves pow2 at 1.
			pow2 = 1;
			while (pow2 < size) pow2 *= 2;
			ratio = (double)pow2 / size;
		}

		/// <summary>
		/// パスワードから暗号化キーと初期化ベクタを作成する（PBKDF2）
		/// </summary>
		public void GenerateKeyFromPassword(string password, int keySize, int blockSize, out byte[] key, out byte[] iv)
		{
			// A fixed salt and iteration count make the same password always yield the same key
			// and IV, which lets DecodeTextFile reverse Encode.
			byte[] salt = Encoding.UTF8.GetBytes("ad4_saltdata");
			using (Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt, 1000)) {
				// Sizes arrive in bits, so a 256-bit key and 128-bit block take 32 then 16 bytes;
				// the key must be drawn before the IV because both come from one byte stream.
				key = deriveBytes.GetBytes(keySize / 8);
				iv = deriveBytes.GetBytes(blockSize / 8);
			}
		}
	}
}
