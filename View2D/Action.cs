/*
 * Draws one texture animation moving in a straight line from a start point to an end point over a
 * fixed duration. A caller first calls Start with the current time, then calls Draw each frame
 * with the current time, and can poll IsFinished. Draw turns elapsed time into a fraction, which
 * picks both the texture frame and the point along the path.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace View2D
{
    public class Action
    {
        private TextureAnimation animation;
        Vector2 srcPos, dstPos, size;
        float rotation;
        private bool started = false;
        private double startTime;
        private double duration;
        
        public void Draw(SpriteBatch spriteBatch, double time)
        {
            // Fraction of the move completed, 0 at start and 1 at the end, e.g. start 10, duration
            // 4, time 12 gives 0.5.
            double alpha = (time - startTime) / duration;

            // The fraction, not seconds, is passed on, so TextureAnimation.Get divides it again by
            // its own duration.
            Texture2D tex = animation.Get(alpha);
            Vector2 position = srcPos + Vector2.Multiply(dstPos - srcPos, (float)alpha);
            // The texture centre is the rotation origin, and the rectangle stretches the texture
            // to size.
            spriteBatch.Draw(tex, new Rectangle((int)position.X, (int)position.Y, (int)size.X, (int)size.Y), new Rectangle(0, 0, tex.Width, tex.Height), Color.White, rotation, new Vector2(tex.Width / 2, tex.Height / 2), SpriteEffects.None, 0f);
        }




        public bool IsFinished(double time)
        {
            // Strictly greater, so at exactly startTime + duration the action is not yet finished.
            return (time - startTime) > duration;
        }

        public bool IsStarted
        {
            get
            {
                return started;
            }
        }

        public void Start(double time)
        {
            started = true;
            startTime = time;
        }

        public Action(TextureAnimation animation, Vector2 srcPos, Vector2 dstPos, Vector2 size, float rotation, double duration)
        {
            this.animation = animation;
            this.size = size;
            this.srcPos = srcPos;
            this.dstPos = dstPos;
            this.rotation = rotation;
            this.duration = duration;
            started = false;
        }
    }
}
