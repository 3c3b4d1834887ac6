/*
 * Each tick, for entities that have a direction and a mesh whose animator is enabled and deeply
 * active, chooses which of the animator's cameras to show. In angle mode the index comes from the
 * direction angle with a tolerance. The current camera is kept while the angle, or the angle
 * shifted by plus or minus the deviation, still maps to it. Otherwise the index comes straight
 * from the direction component.
 */
namespace Game.Units {
    public class CameraSwitchSystem : global::Game.Work.EntitySystem {
        /// <summary>
        /// Angle tolerance probed on both sides of the current angle before a camera switch is
        /// allowed.
        /// </summary>
        const float DIRECTION_HORIZONTAL_DEVIATION = 0.05f;

        public CameraSwitchSystem() : base(global::TweenEditor.ErrorLog.Filters.Filter(new System.Type[]{typeof(DirectionComponent), typeof(MeshComponent)}).compile(), 0) {
        }
        protected override void ProcessEntity(global::Game.Systems.SystemContext entity, float deltaTime) {
            MeshComponent comp = entity.getComponent<MeshComponent>(MeshComponent.MeshComponentTypeId);

            if(comp.IsEnabled == true) {
                var meshAnimator = comp.GetMeshAnimator();
                if(meshAnimator != null && meshAnimator.isActiveDeeply() == true) {
                    DirectionComponent dirComp = entity.getComponent<DirectionComponent>(DirectionComponent.DirectionComponentTypeId);
                    if(dirComp != null) {
                        int cameraCount = meshAnimator.getCamerasCount();

                        int cameraIndex_;

                        if(dirComp.UseAngle == true) {
                            cameraIndex_ = DirectionComponent.CameraIndexForAngle(dirComp.Angle, cameraCount);
                            int oldCameraIndex = meshAnimator.getCameraIndex();
                            
                            if(oldCameraIndex == cameraIndex_) {
                                // keep current camera (there is no need to set old camera again)

                                return;
                            }

                            // Example: the angle now maps to camera 3, but the angle minus 0.05
                            // still maps to the current camera 2, so camera 2 stays. The switch
                            // happens only when all three probes differ from the current camera.
                            int cameraIndex_Plus = DirectionComponent.CameraIndexForAngle(dirComp.Angle + CameraSwitchSystem.DIRECTION_HORIZONTAL_DEVIATION, cameraCount);

                            if(oldCameraIndex == cameraIndex_Plus) {
                                // keep current camera (there is no need to set old camera again)

                                return;
                            }

                            int cameraIndex_Minus = DirectionComponent.CameraIndexForAngle(dirComp.Angle - CameraSwitchSystem.DIRECTION_HORIZONTAL_DEVIATION, cameraCount);

                            if(oldCameraIndex == cameraIndex_Minus) {
                                // keep current camera (there is no need to set old camera again)

                                return;
                            }
                        } else {
                            // This mode has no tolerance; the index is written every tick, even
                            // when it is unchanged.
                            cameraIndex_ = dirComp.GetCameraIndex(cameraCount);
                        }

                        meshAnimator.setCameraIndex(cameraIndex_);
                    }
                }
            }
        }
    }
}
