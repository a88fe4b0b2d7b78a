/// <summary>
/// Requests sent from town; none is zero and marks no pending request.
/// </summary>
public enum RequestType{
	none,
	addFairyBox,			//開通夥伴框
	weakRemove			//解除虛弱化
}
