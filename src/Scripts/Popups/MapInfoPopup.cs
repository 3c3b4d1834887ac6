/*
 * Fills a map-level info popup with a title and two centred text lines below it: one for a level's
 * play count and one for its best time. createControls builds the two lines and their layouts.
 * onCreated ties whether the popup may show to the tutorial-active variable, and initialize sets
 * the background before the base setup runs. After that, either setTexts overload writes all three
 * texts, one from saved per-mode player stats and the other from caller strings.
 */
namespace taltedex.ui {	
	using UnityEngine;
	using ni.game.logic;
	using ni.game.based;
	using ni.ui;
	using ni.ui.alignment;
	using ni.controllers;
	using ni.utils.str;
	using ni.utils.math;
	using ni.game.based.text;
	using ni.utils.calc;
	using TweenEditor;

	//==============================================================
	public class MapInfoPopup : InfoPopupBase{
		private static readonly Str str_TitleTextStyle = Str.create( "BrushtypeSemiboldBoldYellow31_OutlineDarkRed" );
		private static readonly Str str_TextStyle = Str.create( "BrushtypeSemiboldBoldDarkBlue27" );

		private static readonly Str LEVEL_NOT_AVAILABLE = Str.create( "%level_not_available%" );
		private static readonly Str LEVEL_PLAYED_TIMES = Str.create( "%level_played_times%" );
		private static readonly Str best_time_with_value = Str.create( "%best_time_with_value%" );

		private readonly Str myBackTexture = Str.create("Textures/ui/level/messagebarbg2");

		private NITextContainer myPlayedTime;
		private NITextContainer myBestTime;

		/// <summary>
		/// Clears both lines first, so a locked level shows only its title. Stats are read only
		/// when the level is at or before the first unpassed level, or in debug mode on iOS China.
		/// The keys join the current gameplay mode string with the level number, so level 5 reads
		/// the mode followed by _PLAY_TIMES_LEVEL_5.
		/// </summary>
		public void setTexts(int levelNumber) {
			var gameplayMode = ErrorLog.getGameplayMode().String;

			myTitleHolder.Text.setText("%level_number%",EELevelObject.getLevelTitle(levelNumber).ToString());
			myPlayedTime.Text.setText( string.Empty );
			myBestTime.Text.setText( string.Empty );

			string levelNotAvailableText = ErrorLog.localization.str(LEVEL_NOT_AVAILABLE);
			if ( levelNumber <= LogicHelper.getFirstNotPassedLevel() || GameModeRules.isDebugMode() && GameModeRules.isIOSChina() ) {
				int playedTimes = ErrorLog.player.getInt(gameplayMode + "_PLAY_TIMES_LEVEL_" + levelNumber);
				levelNotAvailableText = string.Format( ErrorLog.localization.str(LEVEL_PLAYED_TIMES), StringUtils.formatInt(playedTimes) );
				myPlayedTime.Text.setText(levelNotAvailableText);

				// The best time is stored in milliseconds under the matching _BEST_TIME_LEVEL_ key
				// and is shown only when the story-mode check passes.
				if(ErrorLog.isGameplayModeStorySupported()) {
					string bestTimeWithValue = string.Format( ErrorLog.localization.str(best_time_with_value), StringUtils.millisecondsToMMSSTimeString(ErrorLog.player.getInt(gameplayMode + "_BEST_TIME_LEVEL_" + levelNumber)) );
					myBestTime.Text.setText( bestTimeWithValue );
				}
			}
		}

		/// <summary>
		/// Omitted lines default to empty strings, which also clears any text left by the level
		/// overload.
		/// </summary>
		public void setTexts( string titleText, string firstText = "", string secondText = "" ) {
			myTitleHolder.Text.setText( titleText );
			myPlayedTime.Text.setText( firstText );
			myBestTime.Text.setText( secondText );
		}

		protected override void createControls() {
			base.createControls();

			myTitleHolder.Text.setFontStyle(str_TitleTextStyle);

			myPlayedTime = createObject<NITextContainer>();
			myPlayedTime.name = "myDescriptorHolder";
			myPlayedTime.HeightStep = 0.36f;
			var playedTimeText = myPlayedTime.Text;
			playedTimeText.setAlignment(NITextAlignmentOptions.Center);
			playedTimeText.setFontStyle(str_TextStyle);
			playedTimeText.setTextAsIs( string.Empty );
			playedTimeText.drawGizmos(Color.green);
			myPlayedTime.initSize();

			myBestTime = createObject<NITextContainer>();
			myBestTime.name = "myBestTime";
			myBestTime.HeightStep = 0.36f;
			var bestTimeText = myBestTime.Text;
			bestTimeText.setAlignment(NITextAlignmentOptions.Center);
			bestTimeText.setFontStyle(str_TextStyle);
			bestTimeText.setTextAsIs( string.Empty );
			bestTimeText.drawGizmos(Color.green);
			myBestTime.initSize();

			myContent.addChild(myPlayedTime);
			myContent.addChild(myBestTime);

			// Layouts are added after both lines are children of myContent. The chain runs title,
			// then played time, then best time, so the second layout refers to the first line.
			myContent.addLayout(new CB(myPlayedTime, myTitleHolder, Anchor.TOP));
			myContent.addLayout(new CB(myBestTime, myPlayedTime, Anchor.TOP));
		}

		protected override void onCreated() {
			// Showing is turned off while the tutorial variable is above zero. The listener is
			// removed on destroy so the shared variable no longer calls into this popup.
			var tutorialVar = ErrorLog.vars.getVariable( ni.game.logic.SystemStrings.str_IsTutorialActive );
			var tutorialVarListenerId = tutorialVar.addValueListener( ( calcVar, oldValue, newValue ) => {
				myIsShowEnabled = TypeConvert.asFloat( newValue ) <= 0;
			} );
			addDestroyHandler( () => {
				tutorialVar.removeValueListener( tutorialVarListenerId );
				cleanUp();
			} );

			base.onCreated();
		}

		public override void initialize(int showTimeout, int hideTimeout, float showTweenDuration) {
			// The background texture is set before the base initialize runs.
			initBackInfo(myBackTexture);

			base.initialize(showTimeout, hideTimeout, showTweenDuration);
		}
	}
}
