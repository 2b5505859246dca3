/*
 * Frames a sub-rectangle of the chessboard by moving the board's Transform and clipping everything
 * outside it. The constructor turns each camera entry into a RectInt in board-local cells, and the
 * public methods pick an index that ChangeCameraTo passes to SetChessboardPos. That method snaps
 * or tweens the board so the chosen rectangle's center lands at the board's first recorded
 * position, and SetWorldClip publishes a matching clip box to shaders and resizes the optional
 * sprite mask. cameraIndex, scale and the recorded offset are shared state: each public mover sets
 * scale first, and the first move fixes the reference position.
 */
using DG.Tweening;
using IxneLix.Common.Config;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class Cameraman : PBDataHandler<List<PBCameraInfo>>
    {
        public SpriteMask spriteMask;

        RectInt entireRect;
        int cameraIndex;
        Anchor anchor;
        Vector2 scale = Vector2.one;
        Vector3 offset = Vector3.zero;
        /// <summary>
        /// Set on the first SetChessboardPos call with a non-null target; offset then holds the
        /// board position that every later move is relative to.
        /// </summary>
        bool offsetRecorded;
        /// <summary>
        /// Last clip box sent to shaders as (minX, maxX, minY, maxY); zero means none has been sent
        /// yet, which makes the first clip snap instead of tween.
        /// </summary>
        Vector4 tempWorldclip = Vector4.zero;

        public Cameraman(List<PBCameraInfo> data, PBChessBoard chessBoard, Anchor anchor = Anchor.LeftBottom) : base(data)
        {
            this.anchor = anchor;
            entireRect = new RectInt(0, 0, chessBoard.width, chessBoard.height);
            
            cameraRects = new RectInt[Data.Count];
            for(int i = 0; i < Data.Count; i++)
            {
                var pbCamera = Data[i];
                // Camera bounds are inclusive and in offset coordinates; for example, offset_x 2,
                // pos_min.x 3 and pos_max.x 7 give x 1 and width 5.
                int x = pbCamera.pos_min.x - chessBoard.offset_x;
                int maxX = pbCamera.pos_max.x - chessBoard.offset_x + 1;
                int y = pbCamera.pos_min.y - chessBoard.offset_y;
                int maxY = pbCamera.pos_max.y - chessBoard.offset_y + 1;
                cameraRects[i] = new RectInt(x, y, maxX - x, maxY - y);
            }
            // With no camera entries the whole board is used, so cameraRects always holds at least
            // one rectangle.
            if (cameraRects.Length == 0)
            {
                cameraRects = new RectInt[] { entireRect };
            }
        }

        public RectInt[] cameraRects { get; private set; }

        public void PreviewFirst(Transform chessboard, float scale)
        {
            this.scale = new Vector2(scale, scale);
            int len = cameraRects.Length;
            if (len < 2)
            {
                ChangeCameraTo(chessboard, 0, 0);
            }
            else
            {
                ChangeCameraTo(chessboard, len - 1, 0);
            }
        }

        public void PreviewAll(Transform chessboard, float scale, float delay = 0, Action onComplete = null)
        {
            this.scale = new Vector2(scale, scale);
            int len = cameraRects.Length;
            if(len < 2)
            {
                ChangeCameraTo(chessboard, 0, 0, onComplete);
                return;
            }
            int indexStart = len - 1;
            ChangeCameraTo(chessboard, indexStart, 0);
            // After the delay, the remaining rectangles are visited from second-to-last down to 0,
            // one every 2 seconds, each with a 2-second tween. For example, with 3 rectangles
            // index 1 starts at once and index 0 after 2 seconds, and only the move to index 0
            // receives onComplete.
            vp_Timer.In(delay, new vp_Timer.Callback(deltaTime =>
            {
                vp_Timer.ArgCallback lastCheckPointCompleteCallback = obj =>
                {
                    object[] p = (object[])obj;
                    int index = (int)p[0];
                    Action complte = null;
                    if(index == 0)
                    {
                        complte = onComplete;
                    }
                    ChangeCameraTo(chessboard, index, (float)p[1], complte);
                };
                indexStart--;
                float time = 2;
                for (int i = indexStart; i >= 0; i--)
                {
                    vp_Timer.In((indexStart - i) * time, lastCheckPointCompleteCallback, new object[] { i, time });
                }
            }));
        }

        public void MoveToNext(Transform chessboard, float scale, Action onComplete = null)
        {
            this.scale = new Vector2(scale, scale);
            // Past the last rectangle ChangeCameraTo does nothing, so onComplete is not invoked.
            ChangeCameraTo(chessboard, cameraIndex + 1, 2, onComplete);
        }

        public RectInt GetCurrent()
        {
            if (cameraIndex >= cameraRects.Length)
            {
                return new RectInt();
            }
            return cameraRects[cameraIndex];
        }

        public RectInt GetFirst()
        {
            if(cameraRects.Length == 0)
            {
                return new RectInt();
            }
            return cameraRects[0];
        }

        /// <summary>
        /// True only when a next rectangle exists and no position that is in the current rectangle
        /// but outside the next one passes isCanCollect; shared positions are skipped because they
        /// stay in view.
        /// </summary>
        public bool IsNeedToMove(Func<int, int, bool> isCanCollect)
        {
            if (cameraRects == null || cameraRects.Length < 2)
            {
                return false;
            }
            if (cameraIndex >= cameraRects.Length)
            {
                return false;
            }
            if (cameraIndex + 1 >= cameraRects.Length)
            {
                return false;
            }
            var currRect = cameraRects[cameraIndex];
            var nextRect = cameraRects[cameraIndex + 1];
            foreach (var pos in currRect.allPositionsWithin)
            {
                if (nextRect.Contains(pos))
                {
                    continue;
                }
                if (isCanCollect(pos.x, pos.y))
                {
                    return false;
                }
            }
            return true;
        }

        public void ViewLast(Transform chessboard, float scale)
        {
            this.scale = new Vector2(scale, scale);
            ChangeCameraTo(chessboard, cameraRects.Length - 1, 0);
        }

        void ChangeCameraTo(Transform target, int index, float during, Action onComplete = null)
        {
            if (index < cameraRects.Length)
            {
                cameraIndex = index;
                SetChessboardPos(target, cameraRects[index], during, onComplete);
            }
        }

        void SetChessboardPos(Transform target, RectInt rect, float during = 0, Action onComplete = null)
        {
            if (target == null)
            {
                return;
            }
            // Moves the rectangle's center to the origin, shifted by half a cell; for example, x
            // 0, width 5 and scale 1 give center 2.5 and pos.x -2. The center anchor adds the
            // whole board's scaled center back.
            Vector3 pos = new Vector3(-rect.center.x * scale.x + scale.x / 2f, -rect.center.y * scale.y + scale.y / 2f, target.position.z);
            if (anchor == Anchor.center)
            {
                pos.x += entireRect.center.x * scale.x;
                pos.y += entireRect.center.y * scale.y;
            }
            if(!offsetRecorded)
            {
                offset = target.position;
                offsetRecorded = true;
            }
            pos += offset;
            // The clip box is centered on offset, not on pos, so the window stays fixed while the
            // board slides under it.
            SetWorldClip(rect, offset, during);
            // A zero duration snaps and calls onComplete synchronously; otherwise onComplete runs
            // when the tween completes.
            if (during == 0)
            {
                target.position = pos;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
            else
            {
                target.DOMove(pos, during).onComplete = () =>
                {
                    if(onComplete != null)
                    {
                        onComplete();
                    }
                };
            }
        }

        void SetWorldClip(RectInt rect, Vector2 offset, float during = 0)
        {
            float halfWidth = rect.width / 2f * scale.x;
            float halfHeight = rect.height / 2f * scale.y;
            Vector2 pos = new Vector2(offset.x, offset.y);
            // Half the scaled rectangle plus a 0.3 margin on each side; for example, width 5,
            // scale 1 and offset.x 0 give x from -2.8 to 2.8.
            Vector4 endClip = new Vector4(pos.x - halfWidth - 0.3f, pos.x + halfWidth + 0.3f, pos.y - halfHeight - 0.3f, pos.y + halfHeight + 0.3f);
            if(tempWorldclip == Vector4.zero || during == 0)
            {
                tempWorldclip = endClip;
                Shader.SetGlobalVector("_WorldPos", tempWorldclip);

                if (spriteMask != null)
                {
                    // The mask is sized from the rectangle's cell counts plus 0.6, the same 0.3
                    // margin on each side.
                    spriteMask.transform.localScale = new Vector3(rect.width + 0.6f, rect.height + 0.6f, 1f);
                    spriteMask.transform.position = offset;
                }
            }
            else
            {
                DOTween.To(() =>
                {
                    return tempWorldclip;
                }, x =>
                {
                    tempWorldclip = x;
                    Shader.SetGlobalVector("_WorldPos", tempWorldclip);
                }, endClip, during);

                if (spriteMask != null)
                {
                    spriteMask.transform.DOScale(new Vector3(rect.width + 0.6f, rect.height + 0.6f, 1f), during);
                    spriteMask.transform.position = offset;
                }
            }
        }

        public enum Anchor
        {
            center,
            LeftBottom,
        }
    }
}
