/*
 * Carries out a worker's assigned job as a behavior tree node. Simple work announces arrival once
 * and runs until cancelled. Actor work is shared by several workers on one target: each worker
 * joins on its first run with a 1-based join number, one arrival starts the job, and all wait
 * until the join counter reaches the feature's total actor count. Progress then advances over a
 * computed duration stored on the target's blackboard, each worker's animation is stopped, and one
 * worker runs the completion steps. Progress bars are pooled and tracked in a static set so that a
 * level end can return them all.
 */
using ni.utils.str;
using System;

namespace Game.Work {
    public class UnitWorkNode : global::Affect.Node2 {
        /// <summary>
        /// Scratch list refilled for each role during completion. It is cleared before every fill
        /// so that dots from the previous role do not carry over.
        /// </summary>
        private readonly global::Affect.SmallList<ni.game.spots.Dot> nearbyDots = new global::Affect.SmallList<ni.game.spots.Dot>(8);

        public UnitWorkNode() : base("UnitWorkNode") {
        }

        /// <summary>
        /// A fresh WorkContext is built on every call. Anything that must survive between runs
        /// lives on the two blackboards, on the shared work object, or in state.childIndex.
        /// </summary>
        private global::Hashing.NodeStatus RunActorWork(Entity entity, global::Affect.TreeRunner context, global::Hashing.NodeStatus previousState = global::Hashing.NodeStatus.Running) {
            WorkContext myData = new WorkContext();
            // state.childIndex is this worker's join number: 0 until it joins, then its 1-based
            // arrival order at the target.
            global::Affect.TreeRunner.NodeState state = context.GetCurrentState();

            myData.workerBlackboard = entity.getComponent<global::Game.Units.Blackboard>(global::Game.Units.Blackboard.BlackboardTypeId);

            global::BehaviorTree.Composites.WorkerComponent worker = entity.getComponent<global::BehaviorTree.Composites.WorkerComponent>(global::BehaviorTree.Composites.WorkerComponent.WorkerComponentTypeId);

            ni.game.logic.workqueue.AddEntityToQueueEvent work = worker.CurrentWork;

            myData.Target = work.myEntity;
            // A dead target is logged and the node succeeds without joining, so no counter or
            // blackboard entry is touched.
            if(!myData.Target.isAlive())
            {
                UnityEngine.Debug.LogError("itemWorkOn not alive");
                return global::Hashing.NodeStatus.Success;
            }

            ni.game.logic.features.ActorWorkFeature actorWorkFeature = work.myActorWorkFeature;
            System.Collections.Generic.List<Str> actorRoles = actorWorkFeature.getActorRoles();

            myData.targetBlackboard = myData.Target.getComponent<global::Game.Units.Blackboard>(global::Game.Units.Blackboard.BlackboardTypeId);
            global::Game.Units.MeshComponent meshComponent = entity.getComponent<global::Game.Units.MeshComponent>(global::Game.Units.MeshComponent.MeshComponentTypeId);
            myData.animator = meshComponent.GetMeshAnimator();
            global::Game.Units.ActorComponent actorComponent = entity.getComponent<global::Game.Units.ActorComponent>(global::Game.Units.ActorComponent.ActorComponentTypeId);
            myData.role = actorComponent.Actor.getRole();

            global::Game.Units.ActorComponent targetActorComponent = myData.Target.getComponent<global::Game.Units.ActorComponent>(global::Game.Units.ActorComponent.ActorComponentTypeId);

            // Work time is in milliseconds; for example, 2500 becomes 2.5 seconds.
            float sequenceDuration = actorWorkFeature.getWorkTime() / 1000f;

            // A zero work time falls back to the length of the role's work sequence plus its "In"
            // sequence, minus 0.05. For example, 1.2 s and 0.3 s give 1.45 s.
            if(sequenceDuration == 0f) {
                sequenceDuration = myData.animator.getSequenceDuration(actorWorkFeature.getActorData(myData.role, 0).myActorSequence) + myData.animator.getSequenceDuration(Str.create(actorWorkFeature.getActorData(myData.role, 0).myActorSequence + "In")) - 0.05f;
            }

            // Scaled by the config's per-target coefficient and the worker's own time scale, for
            // example 1.45 * 1 * 2 = 2.9 s. Every run recomputes this from the calling worker's
            // scale.
            float workDuration = sequenceDuration * global::TweenEditor.ErrorLog.GetConfig().getWorkTimeCoeff(myData.Target) * worker.GetWorkTimeScale();
            // Setup runs once per worker, on the run where its join number is still 0.
            if(state.childIndex == 0) { // first worker
                // The target blackboard counts, per role, how many workers of that role have
                // joined. That count picks the actor data entry, so the second worker of a role
                // uses entry 1.
                if(myData.targetBlackboard.Variables.Get(myData.role) == null) {
                    myData.targetBlackboard.Variables.Set(myData.role, 0);
                }

                ni.game.logic.features.ActorData actorData = actorWorkFeature.getActorData(myData.role, (int)myData.targetBlackboard.Variables.Get(myData.role));
                myData.targetBlackboard.Variables.Set(myData.role, (int)myData.targetBlackboard.Variables.Get(myData.role) + 1);

                // Increments the work's shared counter and takes the result as this worker's
                // number; two arrivals get 1 and 2.
                state.childIndex = ++work.myWorkersAtWorkPlace;

                // Only the first arrival removes the target's check mark and flags the target as
                // under construction.
                if(state.childIndex == 1) {
                    ni.game.logic.workqueue.UnitWorkQueue.removeCheckMark(myData.Target, false);
                    ni.utils.EntityUtils.setUnderConstruction(myData.Target, true);
                }

                // Only the arrival whose number equals the work's total actor amount starts the
                // job, so these steps run once per job.
                if(state.childIndex == work.getTotalActorsAmount()) {
                    // Seeds the progress formula used below. The snapshot must exist before any
                    // worker reaches the timing step, which casts it to float.
                    myData.targetBlackboard.Variables.Set(LastTimeSnapshotKey, global::TweenEditor.GameClock.GetGameTime(true));
                    myData.targetBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_workPercentage, 0f);

                    global::TweenEditor.ErrorLog.Events.fireEvent<ni.game.logic.workqueue.BeforeWorkOnItemEvent>(new ni.game.logic.workqueue.BeforeWorkOnItemEvent(myData.Target));

                    // Pre-work actions run for every listed worker of every role, not only the
                    // calling worker. Roles with no worker list are skipped.
                    for(int i = 0; i < actorRoles.Count; i++) {
                        System.Collections.Generic.List<Entity> workers = work.getWorkers(actorRoles[i]);

                        if(workers != null)
                        {
                            for(int j = 0; j < workers.Count; j++)
                            {
                                actorWorkFeature.doActionsBeforeWorkWorker(workers[j], actorRoles[i]);
                            }
                        }
                    }

                    if(!actorWorkFeature.isUnbindBlocked())
                    {
                        targetActorComponent.Actor.unbind(myData.Target);
                    }

                    actorWorkFeature.doActionsBeforeWorkTarget(myData.Target, null);

                    // A bar is shown only for a positive duration. Over the target it sits at
                    // height 0 on the target; otherwise it sits above the worker's mesh. In both
                    // cases it is stored on the target's blackboard, where SetProgress and
                    // RemoveProgressBar look for it.
                    if((workDuration > 0) && actorWorkFeature.isProgressBarVisible())
                    {
                        if(actorWorkFeature.isProgressBarOverTarget())
                        {
                            AddProgressBar(myData.Target, myData.targetBlackboard, actorWorkFeature.getProgressBarResourceName(), false);
                        }
                        else
                        {
                            AddProgressBar(entity, myData.targetBlackboard, actorWorkFeature.getProgressBarResourceName());
                        }

                    }                    

                    global::TweenEditor.ErrorLog.Events.fireEvent<ni.game.logic.workqueue.StartWorkOnItemEvent>(new ni.game.logic.workqueue.StartWorkOnItemEvent(myData.Target, entity));

                }

                // Every worker, whatever its number, starts its own work sequence from the actor
                // data chosen above.
                myData.animator.setSequence(actorData.myActorSequence, ni.animation.mesh.SequenceSwitchType.Normal);

                myData.workerBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_actorSequenceOnWork, actorData.myActorSequence);
                myData.workerBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_actorSequenceOnFinish, actorData.myActorSequenceOnFinish);

                // FPS is divided by the work time scale, so 30 fps at scale 2 becomes 15, matching
                // the longer duration. The original is saved so the stop path can restore it.
                float oldFPS = myData.animator.getCurrentSequenceFPS();

                myData.animator.setCurrentSequenceFPS((int)(oldFPS / worker.GetWorkTimeScale()));

                // Clearing workingProcess puts this worker in the timing phase below, because only
                // the stopping and stopped values branch away from it.
                myData.workerBlackboard.Variables.Remove(ni.game.logic.SystemStrings.str_workingProcess);
                myData.workerBlackboard.Variables.Set(OriginalWorkFpsKey, oldFPS);

                ni.utils.EntityUtils.processRotation(entity, myData.Target, actorData.myOrientationCamera, actorData.myRotateTargetToActor, actorData.myRotateActorToTargetDot, actorData.myRotateTargetToActorDot);

                // The finish sequence, and whether this role's result is the bag result, are
                // stored on the tree runner.
                context.SetStringVariable(ni.game.logic.SystemStrings.str_actorSequenceOnFinish, actorData.myActorSequenceOnFinish.String);
                context.SetBoolVariable(ni.game.logic.SystemStrings.str_actorBagOnFinish, (actorData.myResult == ni.game.logic.SystemStrings.str_bagResult));

                if(!String.IsNullOrEmpty(actorWorkFeature.soundPath))
                {
                    // During-action sound starts with a count of 0 and is stopped explicitly when
                    // time runs out; otherwise the feature's own count is used.
                    if(actorWorkFeature.mySoundDuringAction)
                    {
                        ni.game.logic.actions.PlaySoundAction.processAudioSource(entity, actorWorkFeature.soundPath, 0, actorWorkFeature.mySoundDelayBetweenSounds, actorWorkFeature.mySoundLabel, -1);
                    }
                    else
                    {
                        ni.game.logic.actions.PlaySoundAction.processAudioSource(entity, actorWorkFeature.soundPath, actorWorkFeature.mySoundCount, actorWorkFeature.mySoundDelayBetweenSounds, actorWorkFeature.mySoundLabel, -1);
                    }
                }
            }

            // Every worker returns Running here until the join counter equals the feature's total
            // actor count. For example, with 2 required and 1 joined, the first worker keeps
            // waiting.
            if(work.myWorkersAtWorkPlace != actorWorkFeature.getTotalActorsCount()) {
                return global::Hashing.NodeStatus.Running;
            }

            // workingProcess is a per-worker state: absent means timing, stopping means a stop was
            // requested, and stopped means the stop has completed.
            Str workingProcess = myData.workerBlackboard.Variables.Get(ni.game.logic.SystemStrings.str_workingProcess) as Str;

            if(workingProcess == ni.game.logic.SystemStrings.str_stopping) {
                // If the worker is no longer in its recorded work sequence, the stop is treated as
                // done here. The saved FPS and role slot are reset if still present, and the
                // worker is marked stopped without waiting for StopWork.
                if(myData.animator.getCurrentSequenceName(true) != myData.workerBlackboard.Variables.Get(ni.game.logic.SystemStrings.str_actorSequenceOnWork)) {
                    global::TweenEditor.ErrorLog.GetLogger(null)?.Log("worker" + myData.animator.getName() + " was working in sequence " + myData.animator.getCurrentSequenceName(true) + " expected sequence: " + myData.workerBlackboard.Variables.Get(ni.game.logic.SystemStrings.str_actorSequenceOnWork));
                    if(myData.workerBlackboard.Variables.Contains(OriginalWorkFpsKey)) {
                        myData.targetBlackboard.Variables.Set(myData.role, null);
                        myData.animator.setCurrentSequenceFPS(ni.utils.math.TypeConvert.asInt(myData.workerBlackboard.Variables.Get(OriginalWorkFpsKey)));

                        myData.workerBlackboard.Variables.Remove(OriginalWorkFpsKey);
                    }

                    myData.workerBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_workingProcess, ni.game.logic.SystemStrings.str_stopped);
                }

                // Stopping always returns Running, so the completion branch runs on a later call
                // at the earliest.
                return global::Hashing.NodeStatus.Running;
            }
            else if(workingProcess == ni.game.logic.SystemStrings.str_stopped) {
                // Only the worker whose number equals the feature's total actor count finishes the
                // job. With two workers, number 1 simply succeeds and number 2 runs the steps
                // below.
                if(state.childIndex != actorWorkFeature.getTotalActorsCount()) {
                    return global::Hashing.NodeStatus.Success;
                }

                myData.targetBlackboard.Variables.Remove(ni.game.logic.SystemStrings.str_acceptedForWork);

                RemoveProgressBar(myData.targetBlackboard);

                // The work feature's own completion feature wins, and the target actor's
                // workCompleted feature is the fallback. With neither, no completion actions run.
                ni.game.logic.features.FeatureBase workCompletedFeature = actorWorkFeature.getWorkCompletedFeature();

                if(workCompletedFeature == null) {
                    workCompletedFeature = targetActorComponent.Actor.getFeature(ni.game.logic.SystemStrings.str_workCompleted);
                }

                // For each role, dots around that role's first interaction dot are collected and
                // forgotten from the target's memory, so the target must have a MemoryComponent.
                for(int k = 0; k < actorWorkFeature.getActorRoles().Count; k++)
                {
                    nearbyDots.Clear();
                    global::Game.Units.MemoryComponent memoryComponent = myData.Target.getComponent<global::Game.Units.MemoryComponent>(global::Game.Units.MemoryComponent.MemoryComponentTypeId);
                    memoryComponent.CollectDots(actorWorkFeature.getActorData(actorWorkFeature.getActorRoles()[k], 0).myInteractionDot, nearbyDots);
                    for(int m = 0; m < nearbyDots.Count(); m++)
                    {
                        memoryComponent.Forget(nearbyDots.Get(m).myId);
                    }
                }

                ni.utils.EntityUtils.setUnderConstruction(myData.Target, false);

                if(workCompletedFeature != null) {
                    // SpawnCompletionEffect is passed as the callback, so the target's particle
                    // effect plays when the completion actions call it.
                    workCompletedFeature.doActions(myData.Target, new global::SortedSets.ActionCallback(myData.SpawnCompletionEffect));
                }

                // Uses the same fallback as the completion feature, but this feature is not run
                // here; it is stored on the worker's blackboard instead.
                ni.game.logic.features.FeatureBase returnedToBaseFeature = actorWorkFeature.getReturnedToBaseFeature();

                if(returnedToBaseFeature == null) {
                    returnedToBaseFeature = targetActorComponent.Actor.getFeature(ni.game.logic.SystemStrings.str_returnedToBase);
                }

                if(returnedToBaseFeature != null) {
                    myData.workerBlackboard.Variables.Add(ni.game.logic.SystemStrings.str_returnedToBase, returnedToBaseFeature);
                }

                myData.workerBlackboard.Variables.Remove(ni.game.logic.SystemStrings.str_workPercentage);

                global::TweenEditor.ErrorLog.Events.fireEvent<ni.game.logic.workqueue.FinishWorkOnItemEvent>(new ni.game.logic.workqueue.FinishWorkOnItemEvent(entity, myData.Target));

                return global::Hashing.NodeStatus.Success;
            }

            // Timing phase: remaining = duration * (1 - percentage) - time since snapshot. For
            // example, duration 4, percentage 0.25 and 1 s elapsed leave 4 * 0.75 - 1 = 2 s.
            object storedPercentage = myData.targetBlackboard.Variables.Get(ni.game.logic.SystemStrings.str_workPercentage);
            object lastTimeSnapshot = myData.targetBlackboard.Variables.Get(LastTimeSnapshotKey);
            float percentage = (storedPercentage == null) ? 0f : (float)storedPercentage;
            float tNow = global::TweenEditor.GameClock.GetGameTime(true);
            float remainingTime = workDuration * (1f - percentage) - (tNow - (float)lastTimeSnapshot);

            if(remainingTime > 0)
            {
                // Only the worker whose number equals the total actor count writes progress and
                // moves the snapshot, so elapsed time is counted once. With 2 s left of 4, the new
                // percentage is 0.5.
                if(state.childIndex == actorWorkFeature.getTotalActorsCount())
                {
                    float newPercentage = 1f - remainingTime / workDuration;

                    myData.targetBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_workPercentage, newPercentage);
                    myData.targetBlackboard.Variables.Set(LastTimeSnapshotKey, tNow);

                    SetProgress(myData.targetBlackboard, newPercentage);
                }

                return global::Hashing.NodeStatus.Running;
            }

            // Out of time: the worker enters stopping, ends any during-action sound, and asks its
            // AnimatorComponent to stop with StopWork as the completion callback.
            myData.workerBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_workingProcess, ni.game.logic.SystemStrings.str_stopping);
            if(actorWorkFeature.mySoundDuringAction)
            {
                ni.game.logic.actions.PlaySoundAction.stopAudioSource(entity, actorWorkFeature.mySoundLabel);
            }

            myData.animatorComponent = entity.getComponent<global::Game.Units.AnimatorComponent>(global::Game.Units.AnimatorComponent.AnimatorComponentTypeId);
            // The callback keeps this run's WorkContext alive, so StopWork still reaches the right
            // blackboards and animator after the node returns.
            myData.animatorComponent.StopAnimation(new global::SortedSets.ActionCallback(myData.StopWork), ni.animation.mesh.SequenceSwitchType.Normal);
            return global::Hashing.NodeStatus.Running;
        }

        /// <summary>
        /// Fires WorkerArrivedEvent once, guarded by the arrived marker on the worker's blackboard,
        /// then stays Running until the work is cancelled. Cancelling clears the marker so a later
        /// job announces arrival again.
        /// </summary>
        private global::Hashing.NodeStatus RunSimpleWork(Entity entity)
        {
            global::Game.Units.Blackboard blackboard = entity.getComponent<global::Game.Units.Blackboard>(global::Game.Units.Blackboard.BlackboardTypeId);
            global::BehaviorTree.Composites.WorkerComponent worker = entity.getComponent<global::BehaviorTree.Composites.WorkerComponent>(global::BehaviorTree.Composites.WorkerComponent.WorkerComponentTypeId);
            Entity target = worker.CurrentWork.myEntity;
            if ((Str)blackboard.Variables.Get(ni.game.logic.SystemStrings.str_workingProcess) != ni.game.logic.SystemStrings.str_arrived)
            {
                global::TweenEditor.ErrorLog.Events.fireEvent<ni.game.logic.workqueue.WorkerArrivedEvent>(new ni.game.logic.workqueue.WorkerArrivedEvent(entity, target));
                blackboard.Variables.Set(ni.game.logic.SystemStrings.str_workingProcess, ni.game.logic.SystemStrings.str_arrived);
            }
            if (worker.IsCancelled)
            {
                blackboard.Variables.Remove(ni.game.logic.SystemStrings.str_workingProcess);
                return global::Hashing.NodeStatus.Success;
            }
            return global::Hashing.NodeStatus.Running;
        }

        /// <summary>
        /// Branches on the current work's actor-work flag. The worker must have current work, since
        /// CurrentWork is read without a null check.
        /// </summary>
        public override global::Hashing.NodeStatus Run(Entity entity, global::Affect.TreeRunner context, global::Hashing.NodeStatus previousState = global::Hashing.NodeStatus.Running) {
            if(entity.getComponent<global::BehaviorTree.Composites.WorkerComponent>(global::BehaviorTree.Composites.WorkerComponent.WorkerComponentTypeId).CurrentWork.myIsActorWorkFeature) {
                return RunActorWork(entity, context, previousState);
            }

            return RunSimpleWork(entity);
        }

        /// <summary>
        /// Deactivates the bar, drops it from the active set, returns it to the pool and removes
        /// its key. A blackboard without a bar is left unchanged.
        /// </summary>
        private static void RemoveProgressBar(global::Game.Units.Blackboard blackboard)
        {
            ni.ui.ProgressBarControl progressBar = UnitWorkNode.GetProgressBar(blackboard);
            if (progressBar != null)
            {
                UnitWorkNode.activeProgressBars.Remove(progressBar);
                progressBar.setActive(false);
                ni.ui.ProgressBarControl.pushToPool(progressBar);
                blackboard.Variables.Remove(UnitWorkNode.ProgressBarKey);
            }
        }

        /// <summary>
        /// Returns null when the key is missing or holds something other than a progress bar.
        /// </summary>
        public static ni.ui.ProgressBarControl GetProgressBar(global::Game.Units.Blackboard blackboard)
        {
            return blackboard.Variables.Get(UnitWorkNode.ProgressBarKey) as ni.ui.ProgressBarControl;
        }

        /// <summary>
        /// Does nothing when no bar is attached, for example when the duration was zero or the
        /// feature hides the bar.
        /// </summary>
        private static void SetProgress(global::Game.Units.Blackboard blackboard, float value)
        {
            ni.ui.ProgressBarControl progressBar = UnitWorkNode.GetProgressBar(blackboard);
            if (progressBar != null)
            {
                progressBar.setValue(value, false);
            }
        }

        /// <summary>
        /// The blackboard need not belong to the entity the bar is attached to: a bar placed over
        /// the worker is still stored on the target's blackboard. With aboveMesh the height is the
        /// top of the mesh bounds plus 0.08, otherwise 0. The local z is PROGRESSBAR_Z minus the
        /// entity's Z.
        /// </summary>
        private static void AddProgressBar(Entity entity, global::Game.Units.Blackboard blackboard, Str resourceName, bool aboveMesh = true)
        {
            global::Game.Units.MeshComponent meshComponent = entity.getComponent<global::Game.Units.MeshComponent>(global::Game.Units.MeshComponent.MeshComponentTypeId);
            ni.ui.ProgressBarControl progressBar = ni.ui.ProgressBarControl.getFromPool(resourceName);
            UnitWorkNode.activeProgressBars.Add(progressBar);
            progressBar.setActive(true);
            blackboard.Variables.Set(UnitWorkNode.ProgressBarKey, progressBar);
            global::BehaviorTree.Composites.PositionComponent position = entity.getComponent<global::BehaviorTree.Composites.PositionComponent>(global::BehaviorTree.Composites.PositionComponent.PositionComponentTypeId);
            float offsetY = meshComponent.GetMeshAnimator().getBoundsMaxY(position) + 0.08f;
            if (aboveMesh)
            {
                offsetY = meshComponent.GetMeshAnimator().getBoundsMaxY(position) + 0.08f;
            }
            else
            {
                offsetY = 0f;
            }
            position.GetOwner().addChild(progressBar, new UnityEngine.Vector3(0f, offsetY, ni.ui.ProgressBarControl.PROGRESSBAR_Z - position.Z), false);
        }

        /// <summary>
        /// Constructing this registry registers the level-end listeners when the class is first
        /// initialized.
        /// </summary>
        private static ListenerRegistry listeners = new ListenerRegistry();
        /// <summary>
        /// Holds every bar this class has taken from the pool and not yet returned, so ReleaseAll
        /// can recover bars whose work never completed.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<ni.ui.ProgressBarControl> activeProgressBars = new System.Collections.Generic.HashSet<ni.ui.ProgressBarControl>();
        /// <summary>
        /// The original FPS is stored on the worker's blackboard; the bar and the last progress
        /// time are stored on the target's.
        /// </summary>
        private static readonly Str OriginalWorkFpsKey = Str.create("originalWorkFPS");
        private static readonly Str ProgressBarKey = Str.create("workProgressBar");
        private static readonly Str LastTimeSnapshotKey = Str.create("lastTimeSnapshot");

        /// <summary>
        /// Returns every active bar to the pool when a levelCompleted trigger completes or when a
        /// level unloads.
        /// </summary>
        private class ListenerRegistry
        {
            public ListenerRegistry()
            {
                global::TweenEditor.ErrorLog.Events.registerListener<ni.game.logic.TriggerCompletedEvent>(new ni.events.EventCallback<ni.game.logic.TriggerCompletedEvent>(this.OnTriggerCompleted));
                global::TweenEditor.ErrorLog.Events.registerListener<ni.game.based.LevelUnLoadedEvent>(new ni.events.EventCallback<ni.game.based.LevelUnLoadedEvent>(this.OnLevelUnloaded));
            }

            /// <summary>
            /// The set is cleared after the loop, not inside it, because a HashSet cannot be
            /// changed while it is being enumerated.
            /// </summary>
            private void ReleaseAll()
            {
                foreach (ni.ui.ProgressBarControl progressBar in UnitWorkNode.activeProgressBars)
                {
                    progressBar.setActive(false);
                    ni.ui.ProgressBarControl.pushToPool(progressBar);
                }
                UnitWorkNode.activeProgressBars.Clear();
            }

            private void OnTriggerCompleted(ni.game.logic.TriggerCompletedEvent evt)
            {
                if (evt.TRIGGER_ACTION == "levelCompleted")
                {
                    this.ReleaseAll();
                }
            }

            private void OnLevelUnloaded(ni.game.based.LevelUnLoadedEvent evt)
            {
                this.ReleaseAll();
            }
        }

        /// <summary>
        /// Bundle of one run's worker and target data. Its methods are passed as callbacks, so they
        /// carry this data past the end of the run.
        /// </summary>
        private sealed class WorkContext
        {
            public Entity Target;
            public global::Game.Units.Blackboard workerBlackboard;
            public global::Game.Units.Blackboard targetBlackboard;
            public Str role;
            public ni.animation.mesh.MeshAnimator animator;
            public global::Game.Units.AnimatorComponent animatorComponent;

            /// <summary>
            /// Runs only when the target has a ParticlesComponent. It restarts the target's
            /// workCompleted particles, or creates and plays a config-based upward spray when there
            /// are none. It then places the effect at the owner's position with z shifted by -300.
            /// </summary>
            public void SpawnCompletionEffect()
            {
                global::BehaviorTree.Composites.PositionComponent position = this.Target.getComponent<global::BehaviorTree.Composites.PositionComponent>(global::BehaviorTree.Composites.PositionComponent.PositionComponentTypeId);
                global::Game.Units.ParticlesComponent particles = this.Target.getComponent<global::Game.Units.ParticlesComponent>(global::Game.Units.ParticlesComponent.ParticlesComponentTypeId);
                if (particles != null)
                {
                    ni.game.based.ParticlesObject particlesObject = particles.GetParticles(ni.game.logic.SystemStrings.str_workCompleted);
                    if (particlesObject == null)
                    {
                        particlesObject = ni.game.based.ParticlesEffects.upwardSpray(global::TweenEditor.ErrorLog.GetConfig().particleTexture, global::TweenEditor.ErrorLog.GetConfig().particleSequence);
                        particlesObject.play();
                    }
                    else
                    {
                        particlesObject.stop();
                        particlesObject.play();
                    }
                    UnityEngine.Vector3 ownerPosition = position.GetOwner().transform.position;
                    particlesObject.transform.position = new UnityEngine.Vector3(ownerPosition.x, ownerPosition.y, ownerPosition.z - 300f);
                }
            }

            /// <summary>
            /// Restores the FPS only if it is still saved, so this method and the stopping branch
            /// in RunActorWork never restore it twice. It then marks the animator idle and the
            /// worker stopped, which lets the next run take the completion branch.
            /// </summary>
            public void StopWork()
            {
                if (this.workerBlackboard.Variables.Contains(UnitWorkNode.OriginalWorkFpsKey))
                {
                    // Nulling the role slot resets the target's per-role join count, so a later
                    // job starts again at actor data entry 0.
                    this.targetBlackboard.Variables.Set(this.role, null);
                    this.animator.setCurrentSequenceFPS(ni.utils.math.TypeConvert.asInt(this.workerBlackboard.Variables.Get(UnitWorkNode.OriginalWorkFpsKey)));
                    this.workerBlackboard.Variables.Remove(UnitWorkNode.OriginalWorkFpsKey);
                }
                this.animatorComponent.MarkIdle();
                this.workerBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_workingProcess, ni.game.logic.SystemStrings.str_stopped);
            }
        }
    }
}
