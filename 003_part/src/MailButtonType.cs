/// <summary>
/// Twelve values, implicitly numbered 0 to 11; none is 0, so it is the default value.
/// </summary>
public enum MailButtonType{
	none,
	mailGet,
	mailDelete,
	detailOpen,
	detailClose,
	filterOpen,
	filterCheck,
	SelectedOpen,
	SelectedClose,
	SelectedDelete,
	warming,
	backTown		
}
