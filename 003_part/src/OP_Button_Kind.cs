/// <summary>
/// Buttons on the opening screens; values count from zero in declared order, so inserting a member
/// shifts all later ones.
/// </summary>
public enum OP_Button_Kind{
	
	newUser,		//前往新帳號介面
	login,			//前往連線介面
	cancel,			//返回首頁用
	newUser_check,	//確認按鈕
	
	selection_female,	//女
	selection_male,		//男
	creationButton,		//創造
	
	loginCheck,
	verification,
	
	selection_sex
	
}
