using ni.ui;

namespace taltedex.ui
{
    // the main menu's tooltip: one text
    public class LobbyInfoPopup : InfoPopupBase
    {
        public void setTexts(string text)
        {
            myTitleHolder.Text.setText(text);
        }
    }
}
