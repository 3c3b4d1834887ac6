/*
 * Builds a level window with a faith-in-gods panel and a progress bar of building upgrades. On
 * creation it finds its child controls and sizes one upgrade step as the bar's part-2 width
 * divided by the edition's upgrade total (21 or 15). It then draws the bar without animation from
 * the summed building levels. Later, increaseByOne adds a level and animates only the newest step,
 * while setFaithInGodsValue passes a formatted number to the panel. A destroy handler stops the
 * fireworks and removes any running bar tween.
 */
namespace taltedex.ui {
	using UnityEngine;
	using ni.controllers;
	using System.Collections.Generic;
	using ni.game.based.ui;
	using ni.ui;
	using ni.utils;
	using ni.game.based;
	using ni.camera;
	using ni.utils.str;
	using ni.utils.calc;
	using ni.game.based.text;
	using TweenEditor;
	using ni.tween.ease;
	using Hashing;
	using D;

	public class OlympicVillageUIWindow : LevelUIBase {
		private static readonly Str str_upgradesMadeKey = Str.create("%upgrades_made%");
		private static readonly Str str_olympicProgressBarTween = Str.create( "OlympicVillageProgressbarTween" );

		private static List<CalcVarBase> _myQuestBuildingsVarsList;

		private FaithInGodsPanel myFaithInGodsPanel;

		private Multiline myButtonsBack0;
		private TextObjectTMP myInfoText;

		private TextObjectTMP myOpenItemsCountText;
		private Multiline myOpenItemsProgressbar;
		private ITween myOpenItemsProgressbarTween;

		private int myCurrentLevels = -1;
		private float myOneLevelProgressBarChange;
		private float myMaxProgressbarPart2Width;

		private const int TotalCountCE = 21;
		private const int TotalCountSE = 15;
		private int myMaxAvailableUpgradesAmount;

		protected override void onCreated() {
			base.onCreated();

			myButtonsBack0 = getChildByName<Multiline>( "ButtonsBack0" );
			myInfoText = getChildByName<TextObjectTMP>( "InfoText" );
			myOpenItemsCountText = getChildByName<TextObjectTMP>( "OpenItemsCountText" );

			myOpenItemsProgressbar = getChildByName<Multiline>( "olympusprogressbar" );
			// The part-2 width read here counts as the full-bar width, and each level fills one
			// equal slice of it. For example, a width of 210 with the 21-upgrade total gives 10
			// per level.
			myMaxProgressbarPart2Width = myOpenItemsProgressbar.getPartWidth( 2 );
			myMaxAvailableUpgradesAmount = GameModeRules.isCollectorsEdition() ? TotalCountCE : TotalCountSE;
			myOneLevelProgressBarChange = myMaxProgressbarPart2Width / myMaxAvailableUpgradesAmount;

			myFaithInGodsPanel = ErrorLog.windowMgr.createAsControl<FaithInGodsPanel>( "LevelFaithInGodsPanel" );
			myFaithInGodsPanel.loadFromFile( TaltedexStrings.str_LevelFaithInGodsPanelPath );
			addChild( myFaithInGodsPanel, new Vector3( 0f, 0f, -1.5f ) );
			myFaithInGodsPanel.setPosition();

			setLogoPosition();
			TaltedexUIHelper.setMapBottomPanelPositionAndSize( myButtonsBack0, myInfoText );

			// Removing the tween here keeps its callback from resizing the bar after the window is
			// gone.
			addDestroyHandler( () => {
				TaltedexBootManager.stopAndHideFireworks();

				if ( myOpenItemsProgressbarTween != null ) {
					TweenUtils.removeTween( myOpenItemsProgressbarTween );
				}
			} );

			var mapButton = getChildByName<NIButtonMesh>( "MapButton" );
			if(mapButton != null) {
				mapButton.addListener((btn) => {
					ErrorLog.player.setBool(false);
					ErrorLog.eventBus.fireEvent(new ni.game.gameresources.events.ActionEvent("GOTO_MAP"));
				});
			}

			// The count must be set before the first update, or it stays at -1 and the bar is
			// hidden.
			myCurrentLevels = TaltedexBootManager.getSumOfBuildingLevels();
			updateUpgradesProgressbar( false );
		}

		public override void initialize() {
			myShowWorkerHeadsAtBase = false;
			base.initialize();
		}

		public void setFaithInGodsValue( int value ) {
			myFaithInGodsPanel.setFaithInGodsValue( StringUtils.formatInt( value ) );
		}

		protected override void setLogoPosition() {
			TaltedexUIHelper.setLogoPosition( getLogo() );
		}

		protected override void onChangeScreenSize( ScreenSizeChangedEvent evt ) {
			base.onChangeScreenSize( evt );

			myFaithInGodsPanel.setPosition();
		}

		private void updateInfoText(int levelSum) {
			// Only an exact match with the total changes the text, so a sum above the total leaves
			// it as it was.
			if(levelSum == myMaxAvailableUpgradesAmount) {
				myInfoText.setText("%all_objects_revived%");
			}
		}

		public void increaseByOne() {
			myCurrentLevels++;
			updateUpgradesProgressbar();
		}

		public void updateUpgradesProgressbar( bool useTween = true ) {
			updateInfoText(myCurrentLevels);

			if ( myOpenItemsCountText != null ) {
				// Integer division truncates, so 7 of 15 shows 46 rather than 46.7.
				int openedPercent = ( myCurrentLevels * 100 / myMaxAvailableUpgradesAmount );
				myOpenItemsCountText.setText( string.Format( ErrorLog.localization.str( str_upgradesMadeKey ), StringUtils.formatInt( openedPercent ) ) );
			}

			if ( myCurrentLevels > 0 ) {
				myOpenItemsProgressbar.setActive( true );

				if ( useTween ) {
					// Dropping the previous tween keeps two animations from writing the same part
					// width at once.
					if ( myOpenItemsProgressbarTween != null ) {
						TweenUtils.removeTween( myOpenItemsProgressbarTween );
					}

					myOpenItemsProgressbarTween = new FloatTween( 0.75f, 0f, 1f, EaseFunctions.easeOut, ( value ) => {
						var val = (float)value * myOneLevelProgressBarChange;
						// The width runs from the previous level's width up by one step. With 10
						// per level and 5 levels, a value of 0.5 gives 40 + 5 = 45.
						myOpenItemsProgressbar.setPartWidth( 2, myOneLevelProgressBarChange * ( myCurrentLevels - 1 ) + val );
						myOpenItemsProgressbar.applyModifications();
					}, false );
					myOpenItemsProgressbarTween.play();
					TweenUtils.addTween( myOpenItemsProgressbarTween );
				}
				else {
					myOpenItemsProgressbar.setPartWidth( 2, myOneLevelProgressBarChange * ( myCurrentLevels ) );
					myOpenItemsProgressbar.applyModifications();
				}
			}
			else {
				// Zero levels, or the starting -1, hide the bar instead of drawing a zero or
				// negative width.
				myOpenItemsProgressbar.setActive( false );
			}
		}
	}
}
