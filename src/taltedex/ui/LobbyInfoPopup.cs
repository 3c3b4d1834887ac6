namespace taltedex.ui {
	using ni.ui;

	// the main menu's tooltip: one text
	public class LobbyInfoPopup : InfoPopupBase {
		public void setTexts( string text ) {
			myTitleHolder.Text.setText( text );
		}
	}
}
