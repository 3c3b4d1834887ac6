namespace taltedex.ui {
	using UnityEngine;
	using ni.ui;
	using ni.game.based;
	using ni.game.based.ui;
	using ni.game.logic;
	using ni.game.gameresources.events;
	using TweenEditor;

	// the level-select map: a button per level of the current map (the main game's, or in extra mode the levels after
	// them) with the level's popup on hover; a click loads an open level; BackButton goes back to the main menu
	public class MapWindow : UIWindowBase {
		private MapInfoPopup myLevelPopup;

		protected override void onCreated() {
			base.onCreated();

			myLevelPopup = createObject<MapInfoPopup>( this, true );
			myLevelPopup.initialize( PopupDefaults.getShowTimeout(), PopupDefaults.getHideTimeout(), 0.25f );

			var levelsBefore = LogicHelper.isExtraMode() ? GameModeRules.getMainGameLevelsCount() : 0;
			for ( int i = 1; i <= GameModeRules.getMainGameLevelsCount(); i++ ) {
				var level = levelsBefore + i;
				var button = getChildByName<NIButtonMesh>( "LevelButton" + i );
				button.addListener( ( btn ) => {
					if ( level <= LogicHelper.getFirstNotPassedLevel() ) {
						LevelObject.loadLevel( level, typeof( EELevelObject ) );
					}
					else {
						showLevelPopup( level, button );
					}
				} );
				button.addOnHoverEnterDelegate( () => {
					showLevelPopup( level, button );
				} );
				button.addOnHoverLeaveDelegate( () => {
					myLevelPopup.hidePopup();
				} );
			}

			getChildByName<NIButtonMesh>( "BackButton" ).addListener( ( btn ) => {
				ErrorLog.eventBus.fireEvent( new ActionEvent( "GOTO_LOBBY" ) );
			} );
		}

		private void showLevelPopup( int level, NIButtonMesh button ) {
			myLevelPopup.hidePopup( true );
			myLevelPopup.setTexts( level );
			myLevelPopup.showPopup( button._sys_transform.position + new Vector3( 0f, 1.2f, -1f ), 100 );
		}
	}
}
