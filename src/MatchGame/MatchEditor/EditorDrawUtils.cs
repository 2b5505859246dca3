/*
 * Immediate-mode GL helpers that draw outlines, filled rectangles, textures, lines and grids in
 * pixel coordinates. Each method first checks the shared Enabled switch. It then lazily creates
 * one of two shared materials through InitMaterial or InitTexMaterial, and returns quietly if that
 * material is null. The init calls also refresh the cached screen size, which the InView variants
 * use to rescale a rectangle before setting the GL viewport to the view rectangle. Each draw
 * pushes the matrix, loads a pixel matrix, emits its vertices and pops again, so the caller's GL
 * matrix state is restored afterwards.
 */
using UnityEngine;


namespace MatchGame.MatchEditor
{
    public class EditorDrawUtils
    {
        /// <summary>
        /// Material for untextured coloured primitives; it is created once and reused by every draw
        /// that is not a texture draw.
        /// </summary>
        static Material _s_Material;
        /// <summary>
        /// Material for DrawTexture and DrawTextureinView; its _MainTex is rebound on each call, so
        /// the last texture drawn stays set on it.
        /// </summary>
        static Material _s_TexMaterial;

        /// <summary>
        /// Global switch: when false, every draw returns at once, except DrawQuad called with
        /// always set to true.
        /// </summary>
        public static bool Enabled = true;

		/// <summary>
		/// Cached screen size, refreshed by every InitMaterial or InitTexMaterial call so that a
		/// resized window is picked up before the InView scaling runs.
		/// </summary>
		static float _screenWidth;
		static float _screenHeight;

        static EditorDrawUtils()
        {
            _screenWidth = Screen.width;
            _screenHeight = Screen.height;
        }
        /// <summary>
        /// Draws horizontal lines starting offset.y above rect.y and vertical lines starting
        /// offset.x right of rect.x, stepping by the grid sizes, which must be positive or the
        /// loops never end. Horizontal lines reach extendX past rect.x, and vertical lines reach
        /// extendY past rect.y + height. Example: rect.y 0, height 420, offset.y 0 and gridSizeY 84
        /// give lines at 0, 84, ..., 420. The 3-pixel slack in the bound keeps the line at 420,
        /// which a plain &lt; test against the far edge would drop.
        /// </summary>
        public static void DrawGrid(Rect rect, Color color, Vector2 offset, float gridSizeX, float gridSizeY, float extendX, float extendY)
        {
            if (!Enabled)
                return;

            InitMaterial();

            if (_s_Material == null)
                return;

            _s_Material.SetPass(0);
            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Begin(GL.LINES);
            GL.Color(color);

           
            for (float i = rect.y + offset.y; i < rect.y + rect.height + 3.0f; i += gridSizeY)
            {
                GL.Vertex3(rect.x - extendX, i, 0.0f);
                GL.Vertex3(rect.x + rect.width, i, 0.0f);
            }

            for (float j = rect.x + offset.x; j < rect.x + rect.width + 3.0f; j += gridSizeX)
            {
                GL.Vertex3(j, rect.y, 0.0f);
                GL.Vertex3(j, rect.y + rect.height + extendY, 0.0f);
            }
            GL.End();
            GL.PopMatrix();
        }

        //补齐所有格子
        public static void DrawGrid(Rect rect, Color color, float gridSizeX, float gridSizeY)
        {
            if (!Enabled)
                return;

            InitMaterial();

            if (_s_Material == null)
                return;

            _s_Material.SetPass(0);
            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Begin(GL.LINES);
            GL.Color(color);

            // Cell counts are the number of whole cells that fit, and any partial cell left over
            // is not drawn. Example: width 450 with gridSizeX 84 gives 5.357, so XCount is 5 and
            // the vertical lines stop at rect.x + 420.
            float _f = rect.width / gridSizeX;
            float _f1 = rect.height / gridSizeY;

            int XCount = Mathf.FloorToInt(_f);
            int YCount = Mathf.FloorToInt(_f1);

            // A fraction approximately equal to 1 means the division fell just short of a whole
            // number through float error. For example, an exact fit of 5 may come out as
            // 4.9999995, so the count is bumped to 5 rather than losing the last cell.
            if (Mathf.Approximately(1, _f - XCount))
            {
                XCount = XCount + 1;
            }
            if (Mathf.Approximately(1, _f1 - YCount))
            {
                YCount = YCount + 1;
            }

            float __width = rect.x + XCount * gridSizeX;
            float __height = rect.y + YCount * gridSizeY;

            // Count + 1 lines bound Count cells; with XCount 5 and size 84, the vertical lines sit
            // at offsets 0, 84, ..., 420 and run from rect.y to __height.
            for (int i = 0; i < XCount + 1; i += 1)
            {
                GL.Vertex3(rect.x + i * gridSizeX, rect.y, 0.0f);
                GL.Vertex3(rect.x + i * gridSizeX, __height, 0.0f);
            }

            for (int i = 0; i < YCount + 1; i += 1)
            {
                GL.Vertex3(rect.x, rect.y + i * gridSizeY, 0.0f);
                GL.Vertex3(__width, rect.y + i * gridSizeY, 0.0f);
            }        

            GL.End();
            GL.PopMatrix();
        }

        public static void DrawQuadInView(Rect viewRect, Rect rect, Color color)
        {
            if (!Enabled)
                return;

            InitMaterial();

            if (_s_Material == null)
                return;

            // Moves rect into viewRect's local space and stretches it by screen size over view
            // size, which offsets the shrink when GL.Viewport squeezes the full-screen pixel
            // matrix into viewRect. Example: a 1920x1080 screen and viewRect (100, 50, 960, 540)
            // give ratios of 2, so rect (200, 100, 84, 84) becomes (200, 100, 168, 168).
            float _xr = _screenWidth / viewRect.width;
            float _yr = _screenHeight / viewRect.height;

            rect.x -= viewRect.x;
            rect.y -= viewRect.y;
            rect.x *= _xr;
            rect.y *= _yr;
            rect.width *= _xr;
            rect.height *= _yr;

            _s_Material.SetPass(0);
            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Viewport(viewRect);
            // LINE_STRIP with the first corner repeated at the end closes the outline into four
            // edges.
            GL.Begin(GL.LINE_STRIP);
            GL.Color(color);
            GL.Vertex3(rect.x, rect.y, 0.0f);
            GL.Vertex3(rect.x, rect.y + rect.height, 0.0f);
            GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0.0f);
            GL.Vertex3(rect.x + rect.width, rect.y, 0.0f);
            GL.Vertex3(rect.x, rect.y, 0.0f);
            GL.End();
            GL.PopMatrix();
        }

        /// <summary>
        /// Outline in raw pixel coordinates with no viewport change; passing always as true draws
        /// it even while Enabled is false.
        /// </summary>
        public static void DrawQuad(Rect rect, Color color, bool always = false)
        {
            if (!always)
            {
                if (!Enabled)
                    return;
            }

            InitMaterial();

            if (_s_Material == null)
                return;

            _s_Material.SetPass(0);
            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Begin(GL.LINE_STRIP);
            GL.Color(color);
            GL.Vertex3(rect.x, rect.y, 0.0f);
            GL.Vertex3(rect.x, rect.y + rect.height, 0.0f);
            GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0.0f);
            GL.Vertex3(rect.x + rect.width, rect.y, 0.0f);
            GL.Vertex3(rect.x, rect.y, 0.0f);
            GL.End();
            GL.PopMatrix();
        }

        /// <summary>
        /// Uses the same view scaling and viewport as DrawQuadInView, but fills the area with
        /// GL.QUADS.
        /// </summary>
        public static void DrawFilledQuadInView(Rect viewRect, Rect rect, Color color)
        {
            if (!Enabled)
                return;

            InitMaterial();

            if (_s_Material == null)
                return;
            float _xr = _screenWidth / viewRect.width;
            float _yr = _screenHeight / viewRect.height;

            rect.x -= viewRect.x;
            rect.y -= viewRect.y;
            rect.x *= _xr;
            rect.y *= _yr;
            rect.width *= _xr;
            rect.height *= _yr;

            _s_Material.SetPass(0);
            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Viewport(viewRect);
            GL.Begin(GL.QUADS);
            GL.Color(color);
            GL.Vertex3(rect.x, rect.y, 0.0f);
            GL.Vertex3(rect.x, rect.y + rect.height, 0.0f);
            GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0.0f);
            GL.Vertex3(rect.x + rect.width, rect.y, 0.0f);
            GL.Vertex3(rect.x, rect.y, 0.0f);
            GL.End();
            GL.PopMatrix();
        }

        public static void DrawFilledQuad(Rect rect, Color color)
        {
            if (!Enabled)
                return;

            InitMaterial();

            if (_s_Material == null)
                return;

            _s_Material.SetPass(0);
            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Begin(GL.QUADS);
            GL.Color(color);
            GL.Vertex3(rect.x, rect.y, 0.0f);
            GL.Vertex3(rect.x, rect.y + rect.height, 0.0f);
            GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0.0f);
            GL.Vertex3(rect.x + rect.width, rect.y, 0.0f);
            GL.Vertex3(rect.x, rect.y, 0.0f);
            GL.End();
            GL.PopMatrix();
        }

        /// <summary>
        /// Scales rect into viewRect as DrawQuadInView does, then draws the texture as two
        /// triangles with UV (0,0) at (rect.x, rect.y) and UV (1,1) at the opposite corner.
        /// </summary>
        public static void DrawTextureinView(Texture image,Rect viewRect, Rect rect)
        {
            if (!Enabled)
                return;

            InitTexMaterial();

            if (_s_TexMaterial == null)
                return;

            float _xr = _screenWidth / viewRect.width;
            float _yr = _screenHeight / viewRect.height;

            rect.x -= viewRect.x;
            rect.y -= viewRect.y;
            rect.x *= _xr;
            rect.y *= _yr;
            rect.width *= _xr;
            rect.height *= _yr;

            // The texture is set on the shared material before SetPass, because SetPass applies
            // the material's current properties to the GL calls that follow.
            _s_TexMaterial.SetTexture("_MainTex", image);
            _s_TexMaterial.SetPass(0);
            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Viewport(viewRect);
            GL.Begin(GL.TRIANGLES);
            GL.Color(Color.white);
            GL.TexCoord2(0, 0);
            GL.Vertex3(rect.x, rect.y, 0.0f);
            GL.TexCoord2(1, 0);
            GL.Vertex3(rect.x + rect.width, rect.y, 0.0f);
            GL.TexCoord2(0, 1);
            GL.Vertex3(rect.x, rect.y + rect.height, 0.0f);

            GL.TexCoord2(0, 1);
            GL.Vertex3(rect.x, rect.y + rect.height, 0.0f);
            GL.TexCoord2(1, 0);
            GL.Vertex3(rect.x + rect.width, rect.y, 0.0f);
            GL.TexCoord2(1, 1);
            GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0.0f);

            GL.End();
            GL.PopMatrix();
        }

        /// <summary>
        /// Unscaled form of DrawTextureinView: the same two triangles and UVs, drawn in pixel
        /// coordinates with no viewport change.
        /// </summary>
        public static void DrawTexture(Texture image, Rect rect)
        {
            if (!Enabled)
                return;

            InitTexMaterial();

            if (_s_TexMaterial == null)
                return;

            _s_TexMaterial.SetTexture("_MainTex", image);
            _s_TexMaterial.SetPass(0);
            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Begin(GL.TRIANGLES);
            GL.Color(Color.white);
            GL.TexCoord2(0, 0);
            GL.Vertex3(rect.x, rect.y, 0.0f);
            GL.TexCoord2(1, 0);
            GL.Vertex3(rect.x + rect.width, rect.y, 0.0f);
            GL.TexCoord2(0, 1);
            GL.Vertex3(rect.x, rect.y + rect.height, 0.0f);

            GL.TexCoord2(0, 1);
            GL.Vertex3(rect.x, rect.y + rect.height, 0.0f);
            GL.TexCoord2(1, 0);
            GL.Vertex3(rect.x + rect.width, rect.y, 0.0f);
            GL.TexCoord2(1, 1);
            GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0.0f);

            GL.End();
            GL.PopMatrix();
        }

        /// <summary>
        /// Draws one edge of the view-scaled rect, chosen by p_idx: 0 the edge at y + height, 1 at
        /// x + width, 2 at y, and 3 at x. Any other value opens and closes the line batch with no
        /// vertices, so nothing is drawn.
        /// </summary>
        public static void DrawLineInView(Rect viewRect, Rect rect, int p_idx, Color color)
        {
            if (!Enabled)
                return;

            InitMaterial();

            if (_s_Material == null)
                return;

            float _xr = _screenWidth / viewRect.width;
            float _yr = _screenHeight / viewRect.height;

            rect.x -= viewRect.x;
            rect.y -= viewRect.y;
            rect.x *= _xr;
            rect.y *= _yr;
            rect.width *= _xr;
            rect.height *= _yr;

            _s_Material.SetPass(0);
            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Viewport(viewRect);
            GL.Begin(GL.LINES);
            GL.Color(color);
        
            switch (p_idx)
            { 
                case 0:
                    GL.Vertex3(rect.x, rect.y + rect.height, 0.0f);
                    GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0.0f);
                    break;
                case 1:
                    GL.Vertex3(rect.x + rect.width, rect.y, 0.0f);
                    GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0.0f);
                    break;
                case 2:
                    GL.Vertex3(rect.x, rect.y, 0.0f);
                    GL.Vertex3(rect.x + rect.width, rect.y, 0.0f);
                    break;
                case 3:
                    GL.Vertex3(rect.x, rect.y, 0.0f);
                    GL.Vertex3(rect.x, rect.y + rect.height, 0.0f);
                    break;
            }

            GL.End();
            GL.PopMatrix();
        }

        /// <summary>
        /// Draws a single segment between two pixel positions, with no view scaling or viewport
        /// change.
        /// </summary>
        public static void DrawLine(Vector2 startPos, Vector2 endPos, Color color)
        {
            if (!Enabled)
                return;

            InitMaterial();

            if (_s_Material == null)
                return;

            _s_Material.SetPass(0);
            GL.PushMatrix();
            GL.LoadPixelMatrix();
            GL.Begin(GL.LINES);
            GL.Color(color);


            GL.Vertex3(startPos.x, startPos.y, 0.0f);
            GL.Vertex3(endPos.x, endPos.y, 0.0f);
          
            GL.End();
            GL.PopMatrix();
        }
        
        /// <summary>
        /// Refreshes the screen size on every call, then creates the line material from the named
        /// shader only on the first call; later calls reuse it.
        /// </summary>
        static void InitMaterial()
        {
            _screenWidth = Screen.width;
            _screenHeight = Screen.height;
            if (_s_Material == null)
            {
                _s_Material = new Material(Shader.Find("Custom/LineColored"));
            }
        }

        /// <summary>
        /// Texture counterpart of InitMaterial, with its own material and shader name.
        /// </summary>
        static void InitTexMaterial()
        {
            _screenWidth = Screen.width;
            _screenHeight = Screen.height;
            if (_s_TexMaterial == null)
            {
                _s_TexMaterial = new Material(Shader.Find("Custom/GLTexture"));
            }
        }
    }
}
