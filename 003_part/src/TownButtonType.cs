/// <summary>
/// Ten values numbered 0 to 9, with none as the zero default.
/// </summary>
public enum TownButtonType{

	none,
	returnTown,
	friendList,
	fountain,
	home,			//寵物復活
	library,
	mainGate,
	pub,
	shop,
	back		//最上層(menu)裡面的back鈕
}
