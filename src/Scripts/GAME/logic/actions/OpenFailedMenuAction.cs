/*
 * Level-failed action: it pauses the game clock and opens the failed window with the configured
 * description. The window's two buttons fire REPLAY_LEVEL and GOTO_MAP events. The action then
 * marks the current world's last played level as not completed, raises that level's play counter
 * and saves, then calls complete at once without waiting for the player's choice.
 */
using System;
using ni.game.logic;
using ni.game.logic.actions;
using ni.game.logic.features;
using ni.serialization;
using  ni.game.gameresources.events;
using ni.game.based;
using ni.ui;
using TweenEditor;
using SortedSets;
using Game.Work;

namespace taltedex.logic.actions
{
    public class OpenFailedMenuAction : ActionBase
    {
        private string myDescription;

        public override ActionBase createInstance()
        {
            return new OpenFailedMenuAction();
        }
        
        public override void loadFromJson(JsonSerializer json)
        {
            base.loadFromJson(json);
            // Text shown as the window's first line; empty when the JSON has no description.
            myDescription = json.getString("description", "");
        }
        
        public override void process(FeatureBase feature, Entity entity, ActionCallback complete)
        {
            base.process(feature, entity, complete);

            ErrorLog.commandStack.addAction("level_failed", false, 8, false);
            GameClock.setPause(true);
            
            ni.ui.ConfirmationWindowMesh levelFailedWindow 
                    = ErrorLog.backgroundWindowsManager.openWindowWithFog<ConfirmationWindowMesh>(GameModeRules.getLevelFailedWindowAsset(), WindowType.System, null);
                levelFailedWindow.setFirstText(myDescription); 
                levelFailedWindow.setActionButtonText("%restart_btn%");
                levelFailedWindow.setCancelButtonText("%map_btn%");
            
                // The action button destroys the window before firing REPLAY_LEVEL; the lambda
                // uses the captured local, hence the null test.
                levelFailedWindow.setActionDelegate(() => {  
                    if (levelFailedWindow != null)
                        levelFailedWindow.destroy(); 
                    ErrorLog.currentActions.fireEvent(new ActionEvent("REPLAY_LEVEL"));
                }); 
            
                levelFailedWindow.setClosedDelegate(() => {
                    ErrorLog.currentActions.fireEvent(new ActionEvent("GOTO_MAP"));
                });

            int currentLevelNum = LevelObject.getLevelObject().getLevelNum();

            var worldId = ErrorLog.getWorldId().String;
            
            // Extra mode writes a separate completion flag, so the two level kinds keep their own
            // state.
            if (LogicHelper.isExtraMode())
                ErrorLog.persistentWorld.setState((worldId
                                            + "_WAS_LAST_PLAYED_EXTRA_LEVEL_COMPLETED"), false);
            else 
                ErrorLog.persistentWorld.setState((worldId
                                            + "_WAS_LAST_PLAYED_LEVEL_COMPLETED"), false);
            
            // The counter key is world id plus level number: for world "W1" and level 3 the key is
            // "W1_PLAY_TIMES_LEVEL_3", and a stored 2 becomes 3.
            var levelTries = ErrorLog.persistentWorld.getStateInt(worldId
                + "_PLAY_TIMES_LEVEL_" + currentLevelNum);
            ErrorLog.persistentWorld.setState(worldId
                + "_PLAY_TIMES_LEVEL_" + currentLevelNum, levelTries + 1);
            // Saving after both writes persists the flag and the counter together.
            ErrorLog.persistentWorld.saveState(false); 


            complete();
        }
    }
}
