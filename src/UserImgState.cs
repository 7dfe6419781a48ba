/// <summary>
/// ユーザー画像の状態 (Nomal, Success, Failは3枚のスプライト配列の番号)
/// </summary>
public enum UserImgState
{
	Nomal,
	Success,
	Fail,
	None = 99,
}
