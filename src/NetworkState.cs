// Login status, cast from the server's "status" number; None = 0 is a normal login, 22 and 23 the nickname's (PopupNickNameScript).
public enum NetworkState
{
	None,
	CreateUser,
	NeedNickName,
	ChangeMachine = 5,
	OverLapNickName = 22,
	ErrorNickName = 23,
}
