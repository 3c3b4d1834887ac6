/*
 * Static camera helpers. They fit the orthographic size and projection to screen aspects between
 * 4:3 and 21:9, read and set the main camera's color-grading saturation, and switch culling-mask
 * layers. They also find the visible world area by taking the main camera's screen corners in
 * world space, clamped to fixed limits that are wider when GameModeRules reports a wide screen.
 */
using UnityEngine;
using TweenEditor;
using BehaviorTree.Composites;
using ni.utils.math;

namespace ni.camera
{
    public static class CameraUtils
    {
        public static readonly float ASPECT_4_BY_3 = 1.3333334f;
        public static readonly float ASPECT_16_BY_9 = 1.7777778f;
        public static readonly float ASPECT_21_BY_9 = 2.3333333f;

        public static void adjustBetween_21x9_And_4x3(Camera camera, float halfHeight)
        {
            float aspect = getAspect();
            // Below 4:3, for example at 5:4 (1.25), size becomes halfHeight * 1.3333 / 1.25 ≈
            // 1.0667 * halfHeight, so the visible world width equals that of 4:3 at halfHeight.
            if (aspect < ASPECT_4_BY_3)
            {
                camera.orthographicSize = halfHeight * ASPECT_4_BY_3 / aspect;
                if (GameModeRules.isStandalone())
                {
                    // Multiplying m11 by the same factor that enlarged the size brings the
                    // vertical extent back to halfHeight, so the wider 4:3 view is squeezed
                    // horizontally into the narrower screen.
                    stretch(camera, ASPECT_4_BY_3 / aspect, 1);
                }
            }
            else
            {
                camera.orthographicSize = halfHeight;
                if (GameModeRules.isStandalone())
                {
                    if (aspect > ASPECT_21_BY_9)
                    {
                        // Beyond 21:9, scaling m00 by aspect / 2.3333 caps the visible width at
                        // that of 21:9; for aspect 2.8 the factor is 1.2.
                        stretch(camera, 1, aspect / ASPECT_21_BY_9);
                    }
                    else
                    {
                        // Stretching by 1 still resets the projection matrix, which undoes any
                        // earlier stretch.
                        stretch(camera, 1, 1);
                    }
                }
            }
        }

        public static bool isCurrentAspect_4x3_OrLess()
        {
            return getAspect() <= ASPECT_4_BY_3;
        }

        public static float getAspect()
        {
            return Screen.width / (float)Screen.height;
        }

        private static void stretch(Camera camera, float height, float width)
        {
            // Starting from the reset matrix keeps scale factors from compounding over repeated
            // calls; height scales m11 and width scales m00.
            camera.ResetProjectionMatrix();
            Matrix4x4 matrix4x4 = camera.projectionMatrix;
            matrix4x4.m11 *= height;
            matrix4x4.m00 *= width;
            camera.projectionMatrix = matrix4x4;
        }
        
        // MAIN CAMERA CONTROLS
        public static float getMainCameraSaturation()
        {
            if (ErrorLog.hasMainCamera())
            {
                // Saturation is held in the y component of the ColorGrading hsvShift; 0 is
                // returned when there is no main camera.
                return TweenValueHelpers.getComponent<ColorGrading>(ErrorLog.getMainCamera().gameObject).hsvShift.y;
            }
            return 0;
        }

        public static void setMainCameraSaturation(float saturation)
        {
            if (ErrorLog.hasMainCamera())
            {
                ColorGrading colorGrading = TweenValueHelpers.getComponent<ColorGrading>(ErrorLog.getMainCamera().gameObject);
                // The whole vector is replaced, so the other hsvShift components become 0, 0 and 1
                // before updateShader is called.
                colorGrading.hsvShift = new Vector4(0, saturation, 0, 1);
                colorGrading.updateShader();
            }
        }

        public static void includeLayer(Camera camera, string layerName)
        {
            includeLayer(camera, LayerMask.NameToLayer(layerName));
        }

        public static void includeLayer(Camera camera, int layer)
        {
            // The culling mask holds one bit per layer: OR sets the bit, the exclude overload
            // clears it with AND NOT, and toggle flips it with XOR.
            camera.cullingMask |= 1 << layer;
        }

        public static void excludeLayer(Camera camera, string layerName)
        {
            excludeLayer(camera, LayerMask.NameToLayer(layerName));
        }

        public static void excludeLayer(Camera camera, int layer)
        {
            camera.cullingMask &= ~(1 << layer);
        }

        public static void toggleLayer(Camera camera, string layerName)
        {
            toggleLayer(camera, LayerMask.NameToLayer(layerName));
        }

        public static void toggleLayer(Camera camera, int layer)
        {
            camera.cullingMask ^= 1 << layer;
        }

        // MAIN CAMERA BOUNDS LIMITATIONS
        
        public static Vector3 getLeftTopPoint()
        {
            return ErrorLog.getMainCamera().ScreenToWorldPoint(new Vector3(0, Screen.height));
        }

        public static Vector3 getLeftBottomPoint()
        {
            return ErrorLog.getMainCamera().ScreenToWorldPoint(new Vector3(0, 0));
        }

        public static Vector3 getRightTopPoint()
        {
            return ErrorLog.getMainCamera().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        }

        /// <summary>
        /// Each bound is the visible camera edge, but never beyond a fixed limit: x is capped at
        /// ±9.6 in the 16:9 variants and at ±12.8 in the 21:9 ones, and y is capped at ±5.4.
        /// </summary>
        public static float getMinX16x9()
        {
            return Mathf.Max(getLeftBottomPoint().x, -9.6f);
        }

        public static float getMaxX16x9()
        {
            return Mathf.Min(getRightTopPoint().x, 9.6f);
        }

        public static float getMinX()
        {
            return GameModeRules.isWideScreen() ? getMinX21x9() : getMinX16x9();
        }

        public static float getMaxX()
        {
            return GameModeRules.isWideScreen() ? getMaxX21x9() : getMaxX16x9();
        }

        private static float getMinX21x9()
        {
            return Mathf.Max(getLeftBottomPoint().x, -12.8f);
        }

        private static float getMaxX21x9()
        {
            return Mathf.Min(getRightTopPoint().x, 12.8f);
        }

        public static float getMaxY()
        {
            return Mathf.Min(getRightTopPoint().y, 5.4f);
        }

        public static float getMinY()
        {
            return Mathf.Max(getLeftBottomPoint().y, -5.4f);
        }

        public static float getClampedX(float centerX, float windowWidth)
        {
            return getClampedX(centerX, windowWidth, getMinX(), getMaxX());
        }

        public static float getClampedX(float centerX, float windowWidth, float minX, float maxX)
        {
            // при отображении окна шириной windowWidth, с центром centerX, по горизонтали может вылезти за игровое поле; данный метод возвращает скорректированный X центра окна так, чтобы окно влезло
            float halfWidth = windowWidth / 2;
            // The window's right edge is kept within maxX first, then its left edge within minX,
            // so for a window wider than the range the left limit wins. With range ±9.6, width 4
            // and center 9, the result is 7.6.
            float centerXReal = maxX - halfWidth;

            if (centerXReal > centerX)
            {
                centerXReal = centerX;
            }

            float centerXRealMinimum = minX + halfWidth;

            if (centerXReal < centerXRealMinimum)
            {
                centerXReal = centerXRealMinimum;
            }

            return centerXReal;
        }
        
        public static float getClampedY(float centerY, float windowHeight)
        {
            float halfHeight = windowHeight / 2;
            // Same clamping as getClampedX, but against the visible top and bottom edges of the
            // main camera, without fixed limits.
            float centerYReal = getRightTopPoint().y - halfHeight;

            if (centerYReal > centerY)
            {
                centerYReal = centerY;
            }

            float centerYRealMinimum = getLeftBottomPoint().y + halfHeight;

            if (centerYReal < centerYRealMinimum)
            {
                centerYReal = centerYRealMinimum;
            }

            return centerYReal;
        }
        
        // таким образом можно получить размер камеры
        public static Bounds getViewportBounds(Camera camera, Vector3 screenPosition1, Vector3 screenPosition2)
        {
            Vector3 viewportPosition1 = camera.ScreenToViewportPoint(screenPosition1);
            Vector3 viewportPosition2 = camera.ScreenToViewportPoint(screenPosition2);
            Vector3 min = Vector3.Min(viewportPosition1, viewportPosition2);
            Vector3 max = Vector3.Max(viewportPosition1, viewportPosition2);
            // Viewport x and y run from 0 to 1 across the camera; z is replaced by the clip-plane
            // distances so the box spans the full depth.
            min.z = camera.nearClipPlane;
            max.z = camera.farClipPlane;

            Bounds bounds = new Bounds();
            bounds.SetMinMax(min, max);
            return bounds;
        }

        public static void zoomOrthoCameraByPoint(Camera camera, Vector3 zoomTowards, float amount)
        {
            float originalSize = camera.orthographicSize,
                  multipliedSize = originalSize;

            // A positive amount zooms in by shrinking the size, which is then held within 1 to
            // 500; if clamping leaves it unchanged, nothing moves.
            multipliedSize -= amount;

            if (multipliedSize < 1f)
            {
                multipliedSize = 1f;
            }
            else if (multipliedSize > 500f)
            {
                multipliedSize = 500f;
            }

            if (NIMathUtils.equal(originalSize, multipliedSize))
            {
                return;
            }

            amount = originalSize - multipliedSize;

            // Amount is recomputed as the actual change, and the camera moves that fraction of the
            // old size toward zoomTowards so the point keeps its place on screen. For example,
            // size 5, amount 1, camera x 0 and target x 10 give size 4 and camera x 2.
            float multiplier = (1 / originalSize) * amount;
            
            Vector3 position = camera.transform.position;
            position = position + (zoomTowards - camera.transform.position) * multiplier;
            camera.transform.position = new Vector3(position.x, position.y, camera.transform.position.z);
            camera.orthographicSize = multipliedSize;
        }
    }
}
