namespace ad4
{
	/// <summary>
	/// メインステート（int_state）
	/// </summary>
	public enum State
	{
		STATE_100_LOOP_MAIN = 100,					//タイトル
		STATE_READ_START = 200,						//TS読み込み開始
		STATE_210_READ_DRAW_START = 210,			//描画ページ読み込み開始
		STATE_211_READ_DRAW_NL = 211,				//描画ページ読み込み（次行）
		STATE_220_LOOP_DRAW = 220,					//描画ループ
		STATE_SKIP = 221,							//スキップ
		STATE_231_LOOP_DRAW_WAIT = 231,				//選択肢待ち
		STATE_READ_TO_ANOTHER_TS_START = 238,		//別TSへの移動
		STATE_END_OF_TS_START = 239,				//TS終了
		STATE_CONFIG_WRITE_START = 285,				//コンフィグ書き込み
		STATE_CONFIG_CANCEL = 298,					//コンフィグ取り消し
	}

	/// <summary>
	/// サブステート（int_sub_state）
	/// </summary>
	public enum SequenceSub
	{
		Wait = 0,
		Select = 1,
		CursorSetSelectLeft = 2,
		SaveYOrN = 3,
		LoadYOrN = 4,
		ConfigYOrN = 5,
		KarteYOrN = 6,
		ChartYOrN = 7,
		TitleYOrN = 8,
		ExitYOrN = 9,
		ReturnGame = 10,
		CancelSelect = 19,
		TransitBegin = 20,
		Transit = 21,
		TransitMessageBox = 22,
		TransitEnd = 23,
	}

	/// <summary>
	/// システム効果音の番号（PlaySound にそのまま渡す）
	/// </summary>
	public static class SoundNo
	{
		public const int MenuSelectLeft = 90;		//カーソル
		public const int Decision = 91;				//決定
		public const int Cancel = 92;				//キャンセル
		public const int MessageCancel = 92;		//メッセージキャンセル
		public const int Cancel2 = 95;				//メニューを閉じる
	}

	/// <summary>
	/// システム効果音の番号
	/// </summary>
	public enum SEWave
	{
		SE_SEL = 90,
		SE_OK = 91,
		SE_CANCEL = 92,
	}

	/// <summary>
	/// システム効果音の番号
	/// </summary>
	public enum SOUND
	{
		select = 90,
		decision = 91,
	}

	/// <summary>
	/// キー番号（flg_keys の添字）
	/// </summary>
	public enum EnumKey
	{
		Return = 13,
		RShift = 16,
		PageUp = 33,
		PageDown = 34,
		Left = 37,
		Up = 38,
		Right = 39,
		Down = 40,
	}

	/// <summary>
	/// キー番号（flg_keys の添字）
	/// </summary>
	public enum KeyTextPermission
	{
		KEY_ENTER = 13,
		KEY_ESC = 27,
		KEY_LEF = 37,
		KEY_UP = 38,
		KEY_RIG = 39,
		KEY_DOW = 40,
	}

	/// <summary>
	/// マウスボタン（flg_click の添字）とホイール（flg_wheel の添字）
	/// </summary>
	public enum EnumMouse
	{
		Left = 0,
		Right = 1,
		Wheel_Up = 0,
		Wheel_Down = 1,
	}

	/// <summary>
	/// マウスボタン（flg_click の添字）
	/// </summary>
	public enum MouseButtonState
	{
		MBS_LEFT = 0,
		MBS_RIGHT = 1,
	}
}
