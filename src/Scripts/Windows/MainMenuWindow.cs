/*
 * Builds the main lobby menu from named child objects: exit, options, play, extra play,
 * gameplay-mode arrows and per-mode buttons, each wired in onCreated. Buttons start disabled for a
 * logged-out player and are enabled when ProfileLoadedEvent arrives. Each hover target writes its
 * text into one static LobbyInfoPopup that is shared by all instances of the window.
 * setupExtraMapLock decides per gameplay mode whether the extra-map lock stays, is hidden, or is
 * removed with a one-time fade and scale animation, and it runs again whenever the gameplay mode
 * changes.
 */
namespace taltedex.ui {
	using ni.utils.str;
	using ni.events;
	using UnityEngine;
	using TMPro;
	using ni.core;
	using ni.game.based;
	using ni.game.based.ui;
	using ni.ui;
	using ni.utils;
	using ni.game.based.text;
	using ni.camera;
	using ni.utils.math;
	using ni.game.logic;
	using ni.game.gameresources.events;
	using ni.animation.mesh;
	using System.Collections.Generic;
	using ni.game.tutorial;
	using TweenEditor;
	using SortedSets;
	using Hashing;

	public class MainMenuWindow : UIWindowBase {
		public static readonly Str str_NewbieModeButtonName = Str.create("NewbieModeButton");
		public static readonly Str str_ExpertModeButtonName = Str.create("ExpertModeButton");
		public static readonly Str str_RelaxModeButtonName = Str.create("RelaxModeButton");
		public static readonly Str str_helloPlayerKey = Str.create("%hello_player%");

		private NIButtonMesh myExitButton;
		private NIButtonMesh myDebugMapButton;

		private TextObjectTMP myUserName;

		private NIButtonMesh myPlayButtonExtra;
		private NIButtonMesh myOptionsButton;

		/// <summary>
		/// Locker drawn over the extra play button. isShowingLockAnimation is true from the start
		/// of its unlock sequence until the fade completes, and while it is true, tooltips are
		/// blocked.
		/// </summary>
		MeshAnimatorObject myPlayButtonExtraLocker;
		bool isShowingLockAnimation;
		ITween myExtraUnlockingTween1;
		ITween myExtraUnlockingTween2;

		/// <summary>
		/// One length shared by the locker's fade and scale tweens, so both end together.
		/// </summary>
		private const float removeLockerTweensDuration = 3f;

		private FogScreen fogScreen;

		private TextObjectTMP myGameplayModeText;

		private NIButtonMesh myChangeGameplayModeButton0;
		private NIButtonMesh myChangeGameplayModeButton1;

		private DelayedJob myWelcomeTextHideJob;

		/// <summary>
		/// Hover-enter callbacks in registration order. The per-mode buttons add theirs last, and
		/// lockAllPlayModeButtons relies on that to pair each button with its callback.
		/// </summary>
		List<ActionCallback> myHoverEnterDelegateList = new List<ActionCallback>();
		List<NIButtonMesh> myPlayModeButtonList = new List<NIButtonMesh>();
		/// <summary>
		/// Static, so one tooltip outlives and is reused by every MainMenuWindow. It is created on
		/// first use and kept alive through ErrorLog.holdBaseObject.
		/// </summary>
		static LobbyInfoPopup myGameplayModesTooltip;

		public MainMenuWindow() {
		}

		protected override void onCreated() {
			base.onCreated();

			// A logged-out player starts with every button disabled; ProfileLoadedEvent enables
			// them.
			if ( !ErrorLog.player.isLoggedIn() ) {
				setAllButtonsEnabled( false );
			}

			ErrorLog.eventBus.fireEvent( new ActionEvent( "mainMenuWindowCreated" ) );

			// extra play button
			myPlayButtonExtraLocker = getChildByName<MeshAnimatorObject>( "PlayButtonExtraLocker" );
			setupExtraMapLock();

			// A mode change drops the current fade tween so the unlock closure builds a new one.
			// It then re-checks the lock, because the unlock-shown flag is stored per mode.
			listenEvents<GameplayModeChangedEvent>( ( evt ) => {
				if ( myExtraUnlockingTween1 != null ) {
					TweenUtils.removeTween( myExtraUnlockingTween1 );
					myExtraUnlockingTween1.destroy( false );
					myExtraUnlockingTween1 = null;
				}
				setupExtraMapLock();

				if ( myGameplayModeText != null ) {
					myGameplayModeText.setText( "%" + ErrorLog.getGameplayMode().String + "_mode%", string.Empty );
				}
			} );


			// Runs when the profile loads. The name label, hidden at creation when there was no
			// user data, is filled and shown, and the buttons disabled at creation are enabled.
			listenEvents<ProfileLoadedEvent>( ( evt ) => {
				setUserName( ErrorLog.player.getUserData() );

				myUserName.setActive( true );
				myUserName.getTextMesh().fontSharedMaterial.SetFloat( "_Stencil", 0 );
				myUserName.getTextMesh().fontSharedMaterial.SetFloat( "_StencilComp", 3f );

				setAllButtonsEnabled( true );
				LogicHelper.setTutorialsPermissions();
			} );


			// exit
			myExitButton = getChildByName<NIButtonMesh>( "ExitButton" );
			myExitButton.addListener( ( btn ) => {
				// The game quits only after the player picks Yes in this system confirmation
				// window.
				var window = ErrorLog.windowMgr.openWindowWithFog<ConfirmationWindowMesh>( GameModeRules.getConfirmationWindowPath(), WindowType.System, null );
				window.setFirstText( "%EXIT_GAME?%" );
				window.setActionButtonText( "%YES_BTN%" );
				window.setCancelButtonText( "%NO_BTN%" );
				window.setActionDelegate( () => {
					BaseBootManager.quit();
				} );
			} );

			// options
			myOptionsButton = getChildByName<NIButtonMesh>( "OptionsButton" );
			myOptionsButton.addListener( ( evt ) => {
				ErrorLog.windowMgr.openWindowWithFog<OptionsWindow>( BaseBootManager.str_DataWindows_options, WindowType.System, TweenFactory.createSimpleWindowTween );
			} );


			// debug map
			myDebugMapButton = getChildByName<NIButtonMesh>( "DebugMapButton" );
			if ( !GameModeRules.isDebugMode() && myDebugMapButton != null ) {
				myDebugMapButton.setActive( false );
			}
			if ( myDebugMapButton != null ) {
				myDebugMapButton.setActive( false );
			}


			// user name
			myUserName = getChildByName<TextObjectTMP>( "UserName" );
			// A logged-out player or empty user data hides the greeting until ProfileLoadedEvent
			// supplies a name.
			var userName = ErrorLog.player.isLoggedIn() ? ErrorLog.player.getUserData() : string.Empty;
			if ( !string.IsNullOrEmpty( userName ) ) {
				setUserName( userName );
			}
			else {
				myUserName.setActive( false );
			}


			// gameplay mode text
			myGameplayModeText = getChildByName<TextObjectTMP>( "GameplayModeText" );
			if ( myGameplayModeText != null ) {
				myGameplayModeText.setText( "%" + ErrorLog.getGameplayMode() + "_mode%", string.Empty );
			}

			myChangeGameplayModeButton0 = getChildByName<NIButtonMesh>( "ChangeGameplayModeButton0" );
			if ( myChangeGameplayModeButton0 != null ) {
				// Steps back through the gameplay modes with wrap-around. With three modes, index
				// 0 moves to index 2 and index 2 moves to index 1.
				myChangeGameplayModeButton0.addListener( ( b ) => {
					var gameplayModeIndex = ErrorLog.getGameplayModeIndex();

					Str gameplayMode;
					if ( gameplayModeIndex <= 0 ) {
						gameplayMode = ErrorLog.getGameplayModeByIndex( ErrorLog.getGameplayModeAmount() - 1 );
					}
					else {
						gameplayMode = ErrorLog.getGameplayModeByIndex( gameplayModeIndex - 1 );
					}

					ErrorLog.setGameplayMode( gameplayMode, true );

					if ( myGameplayModeText != null ) {
						myGameplayModeText.setText( "%" + gameplayMode.String + "_mode%", string.Empty );
					}
				} );
			}

			myChangeGameplayModeButton1 = getChildByName<NIButtonMesh>( "ChangeGameplayModeButton1" );
			if ( myChangeGameplayModeButton1 != null ) {
				// Steps forward with wrap-around. With three modes, index 2 moves to index 0.
				myChangeGameplayModeButton1.addListener( ( b ) => {
					var gameplayModeIndex = ErrorLog.getGameplayModeIndex();

					Str gameplayMode;
					if ( gameplayModeIndex >= ErrorLog.getGameplayModeAmount() - 1 ) {
						gameplayMode = ErrorLog.getGameplayModeByIndex( 0 );
					}
					else {
						gameplayMode = ErrorLog.getGameplayModeByIndex( gameplayModeIndex + 1 );
					}

					ErrorLog.setGameplayMode( gameplayMode, true );

					if ( myGameplayModeText != null ) {
						myGameplayModeText.setText( "%" + gameplayMode.String + "_mode%", string.Empty );
					}
				} );
			}


			// play button
			var playButton = getChildByName<NIButtonMesh>( "PlayButton" );
			if ( playButton != null ) {
				// Turns extra mode off and disables every button so no other choice is taken, then
				// requests the normal map through an event.
				playButton.addListener( ( btn ) => {
					LogicHelper.setExtraMode( false );

					setAllButtonsEnabled( false );

					ErrorLog.eventBus.fireEvent( new ActionEvent( "GOTO_MAP_FROM_LOBBY" ) );
				} );

				ActionCallback onHoverEnter = () => {
					showGameplayModesTooltip( "%play_button_desc%", playButton._sys_transform.position.z );
				};
				playButton.addOnHoverEnterDelegate( onHoverEnter );
				myHoverEnterDelegateList.Add( onHoverEnter );
				playButton.addOnHoverLeaveDelegate( () => {
					myGameplayModesTooltip.hidePopup();
				} );
			}

			// play button extra
			myPlayButtonExtra = getChildByName<NIButtonMesh>( "PlayButtonExtra" );
			if ( myPlayButtonExtra != null ) {
				// When the extra map is locked, a click does not navigate; it shows the lock
				// description instead.
				myPlayButtonExtra.addListener( ( btn ) => {
					if ( LogicHelper.isExtraModeAvailable() ) {
						LogicHelper.setExtraMode( true );

						setAllButtonsEnabled( false );

						ErrorLog.eventBus.fireEvent( new ActionEvent( "GOTO_EXTRA_MAP_FROM_LOBBY" ) );
					}
					else {
						showGameplayModesTooltip( "%collector_lock_desc%", myPlayButtonExtra._sys_transform.position.z );
					}
				} );

				ActionCallback onHoverEnter = () => {
					showGameplayModesTooltip( "%play_button_extra_desc%", myPlayButtonExtra._sys_transform.position.z );
				};
				myPlayButtonExtra.addOnHoverEnterDelegate( onHoverEnter );
				myHoverEnterDelegateList.Add( onHoverEnter );
				myPlayButtonExtra.addOnHoverLeaveDelegate( () => {
					myGameplayModesTooltip.hidePopup();
				} );
			}

			// gameplay mode hover zone
			var gameplayModeHoverZone = getChildByName<MeshAnimatorObject>( "GameplayModeHoverZone" );
			if ( gameplayModeHoverZone != null ) {
				// The text key is built at hover time, so it always matches the current mode.
				ActionCallback onHoverEnter = () => {
					showGameplayModesTooltip( "%" + ErrorLog.getGameplayMode().String + "_mode_desc%", myPlayButtonExtra._sys_transform.position.z );
				};
				gameplayModeHoverZone.addOnHoverEnterDelegate( onHoverEnter );
				myHoverEnterDelegateList.Add( onHoverEnter );
				gameplayModeHoverZone.addOnHoverLeaveDelegate( () => {
					myGameplayModesTooltip.hidePopup();
				} );
			}


			// set tutorials permissions
			if ( ErrorLog.player.isLoggedIn() ) {
				LogicHelper.setTutorialsPermissions();
			}


			initPlayModeButton( str_NewbieModeButtonName, "%newbie_mode_desc%", TaltedexStrings.str_newbie );
			initPlayModeButton( str_ExpertModeButtonName, "%expert_mode_desc%", TaltedexStrings.str_expert );
			initPlayModeButton( str_RelaxModeButtonName, "%relax_mode_desc%", TaltedexStrings.str_relax );


			// Only the first window instance creates the tooltip; later instances reuse it and
			// just hide it at once.
			if ( myGameplayModesTooltip == null ) {
				myGameplayModesTooltip = createObject<LobbyInfoPopup>();
				myGameplayModesTooltip.initialize( PopupDefaults.getShowTimeout(), PopupDefaults.getHideTimeout(), 0.25f );
				ErrorLog.holdBaseObject( myGameplayModesTooltip );
			}
			myGameplayModesTooltip.hidePopup( true );

			// Hidden on destroy because the static tooltip outlives this window.
			addDestroyHandler( () => {
				myGameplayModesTooltip.hidePopup( true );
			} );
		}

		/// <summary>
		/// Resets the locker to visible, scale 1 and alpha 1, and keeps it only while extra mode is
		/// unavailable. When extra mode is available and this mode's unlock flag is already set, or
		/// in debug mode on iOS China, the locker is hidden at once. Otherwise a fog screen and a
		/// tutorial-style box are opened, and closing the box runs the unlock animation.
		/// </summary>
		private void setupExtraMapLock() {
			if ( myPlayButtonExtraLocker != null ) {
				myPlayButtonExtraLocker.setActive( true );
				myPlayButtonExtraLocker.transform.localScale = new Vector3( 1f, 1f, 1f );
				myPlayButtonExtraLocker.setAlpha( 1f );

				if ( LogicHelper.isExtraModeAvailable() ) {
					if ( !ErrorLog.player.getBool( ErrorLog.getGameplayMode() + "_EXTRA_UNLOCKING_SHOWN" ) ) {
						if ( !GameModeRules.isDebugMode() || !GameModeRules.isIOSChina() ) {
							// Once a fog screen is set, the method stops here, leaving the locker
							// fully shown.
							if ( fogScreen != null ) {
								return;
							} else {
								fogScreen = ErrorLog.windowMgr.openWindow<FogScreen>( Str.create("Data/Windows/FogScreen"), WindowType.Popup, null, false ) as FogScreen;
								var sprite = fogScreen.getChildByName<BaseObject>( "FogSprite" );

								if ( sprite != null ) {
									sprite.setActive( false );
								}
							}

							isShowingLockAnimation = true;

							// Runs when the box closes. It fades the locker from alpha 1 to 0
							// while scaling it from 1 to 1.3, both over
							// removeLockerTweensDuration, then saves the unlock-shown flag for the
							// current mode.
							ActionCallback onLikeTutorialClosed = () => {
								if ( myExtraUnlockingTween1 == null ) {
									myExtraUnlockingTween1 = TweenFactory.getUIAlphaTween( myPlayButtonExtraLocker, false, 1f, 0f, removeLockerTweensDuration );
									// When the fade completes, the fog is destroyed and the locker
									// hidden. The extra button's mesh animation then starts, and
									// the scale tween is stopped and cleared.
									myExtraUnlockingTween1.setOnComplete( () => {
										isShowingLockAnimation = false;

										fogScreen.destroy();

										myPlayButtonExtraLocker.setActive( false );

										if ( myPlayButtonExtra != null ) {
											MeshAnimator playButtonExtraMeshAnimator = myPlayButtonExtra.myMeshAnimator;
											var tween = TweenFactory.getMeshAnimatorTween( playButtonExtraMeshAnimator, false );

											TweenUtils.addTween( tween );

											// The mesh tween is stopped when the extra button is
											// destroyed, but only if its animator is still alive.
											myPlayButtonExtra.addDestroyHandler( () => {
												if ( playButtonExtraMeshAnimator.isAlive() ) {
													tween.stop( false );
													tween.destroy( false );
												}
											} );
										}

										if ( myExtraUnlockingTween2 != null ) {
											TweenUtils.removeTween( myExtraUnlockingTween2 );
											myExtraUnlockingTween2.stop( false );
											myExtraUnlockingTween2.destroy( false );
											myExtraUnlockingTween2 = null;
										}
									} );

									// A destroy handler is added each time a tween is created, and
									// creation happens only when its field is null.
									addDestroyHandler( () => {
										if ( myExtraUnlockingTween1 != null ) {
											TweenUtils.removeTween( myExtraUnlockingTween1 );
											myExtraUnlockingTween1.destroy( false );
										}
									} );
								}

								myExtraUnlockingTween1.play();
								TweenUtils.addTween( myExtraUnlockingTween1 );

								if ( myExtraUnlockingTween2 == null ) {
									myExtraUnlockingTween2 = TweenFactory.getScaleTweenUICamera( myPlayButtonExtraLocker.transform, 1f, 1.3f, false, removeLockerTweensDuration );
									addDestroyHandler( () => {
										if ( myExtraUnlockingTween2 != null ) {
											TweenUtils.removeTween( myExtraUnlockingTween2 );
											myExtraUnlockingTween2.destroy( false );
											myExtraUnlockingTween2 = null;
										}
									} );
								}

								myExtraUnlockingTween2.play();
								TweenUtils.addTween( myExtraUnlockingTween2 );

								ErrorLog.player.setBool( ErrorLog.getGameplayMode() + "_EXTRA_UNLOCKING_SHOWN", true );
								ErrorLog.player.setBool( false );
							};

							// Returns right after opening the box, so the locker stays until the
							// animation hides it.
							var windowLikeTutorial = ErrorLog.windowMgr.openWindow<AnyClickWindow>( Str.create( "Data/Windows/LikeTutorialBox" ), WindowType.System, null, false );
							windowLikeTutorial.setText( "%tutorial_map_0_3%" );
							windowLikeTutorial.myClosedDelegate = onLikeTutorialClosed;
							return;
						}
					}

					myPlayButtonExtraLocker.setActive( false );
				}
			}
		}

		/// <summary>
		/// Sets the same enabled state on each NIButtonMesh child the traversal reaches. It is used
		/// to block input while logged out or while leaving the lobby.
		/// </summary>
		private void setAllButtonsEnabled( bool isEnabled ) {
			forEachChildren<NIButtonMesh>( ( child ) => {
				( (NIButtonMesh)child ).setEnabled( isEnabled );
				return true;
			}, true );
		}

		/// <summary>
		/// A button missing from the window is skipped and adds nothing to either list, which keeps
		/// the tails of the two lists in step. A click sets the gameplay mode and then locks all
		/// mode buttons.
		/// </summary>
		private void initPlayModeButton( Str buttonName, string buttonText, Str gameplayMode ) {
			var button = getChildByName<NIButtonMesh>( buttonName.String );
			if ( button != null ) {
				button.addListener( ( btn ) => {
					ErrorLog.setGameplayMode( gameplayMode, true );

					lockAllPlayModeButtons();
				} );

				ActionCallback onHoverEnter = () => {
					showGameplayModesTooltip( buttonText, button._sys_transform.position.z );
				};
				button.addOnHoverEnterDelegate( onHoverEnter );
				myHoverEnterDelegateList.Add( onHoverEnter );
				button.addOnHoverLeaveDelegate( () => {
					myGameplayModesTooltip.hidePopup();
				} );

				myPlayModeButtonList.Add( button );
			}
		}

		/// <summary>
		/// Does nothing during the unlock animation. The popup is hidden instantly before the new
		/// text is set, and it always appears at the same x and y with the caller's z.
		/// </summary>
		private void showGameplayModesTooltip( string text, float z ) {
			if ( isShowingLockAnimation ) {
				return;
			}

			myGameplayModesTooltip.hidePopup( true );
			myGameplayModesTooltip.setTexts( text );
			myGameplayModesTooltip.showPopup( new Vector3( 4.5f, 1.43f, z ), 100 );
		}

		/// <summary>
		/// Each mode button's callback sits among the last Count entries of
		/// myHoverEnterDelegateList. With play, extra and hover-zone callbacks first and then three
		/// mode buttons, the list has 6 entries and button i uses entry 3 + i. Removing that
		/// callback and disabling the button stops further tooltips and clicks.
		/// </summary>
		private void lockAllPlayModeButtons() {
			for ( int i = 0; i < myPlayModeButtonList.Count; i++ ) {
				myPlayModeButtonList[ i ].removeOnHoverEnterDelegate( myHoverEnterDelegateList[ myHoverEnterDelegateList.Count - myPlayModeButtonList.Count + i ] );
				myPlayModeButtonList[ i ].setEnabled( false );
			}
		}

		/// <summary>
		/// Formats the localized greeting with a TextMeshPro color tag placed before the name. The
		/// stencil values are written to the font's shared material, so every text using that
		/// material also gets them.
		/// </summary>
		public void setUserName( string name ) {
			myUserName.setTextAsIs( string.Format( ErrorLog.localization.str( str_helloPlayerKey ), "<color=#16CDEA>" + name ) );
			myUserName.getTextMesh().fontSharedMaterial.SetFloat( "_Stencil", 0 );
			myUserName.getTextMesh().fontSharedMaterial.SetFloat( "_StencilComp", 3f );
		}

		/// <summary>
		/// Places the name a fixed distance left of the camera's right edge: 2.16 for aspects up to
		/// 4:3 and 2.6 for wider ones, rounded to two decimals. With a max X of 6.4 at 4:3, x
		/// becomes 4.24; y and z are kept.
		/// </summary>
		public void setUserNamePosition() {
			if ( myUserName != null ) {
				var initialPos = myUserName.transform.localPosition;
				if ( CameraUtils.getAspect() <= CameraUtils.ASPECT_4_BY_3 ) {
					myUserName.transform.localPosition = new Vector3( NIMathUtils.roundXdigits( CameraUtils.getMaxX() - 2.16f, 2 ), initialPos.y, initialPos.z );
				}
				else {
					myUserName.transform.localPosition = new Vector3( NIMathUtils.roundXdigits( CameraUtils.getMaxX() - 2.6f, 2 ), initialPos.y, initialPos.z );
				}
			}
		}

		/// <summary>
		/// Logo placement is handed to TaltedexUIHelper.
		/// </summary>
		protected override void setLogoPosition() {
			TaltedexUIHelper.setLogoPosition( getLogo() );
		}
	}
}
