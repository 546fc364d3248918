/*
 * Holds a numbered sequence of textures loaded from content and picks the one to show for a given
 * time, repeating the sequence.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace View2D
{
    public class TextureAnimation
    {
        private SortedList<int, Texture2D> animation = new SortedList<int, Texture2D>();
        private double duration;
        private int frameCount;

        public Texture2D Get(double time)
        {
            // Time is scaled to a frame index and wraps with modulo. For example, 4 frames,
            // duration 2, time 2.5 gives 5 % 4 = 1. A negative time gives a negative index, which
            // is not a key, so the SortedList indexer throws.
            int currentFrame = ((int)((frameCount * time / duration)) % frameCount);
            return animation[currentFrame];
        }

        public TextureAnimation(ContentManager contentManager,
            string path, int startFrame, int endFrame, double duration)
        {
            this.duration = duration;
            frameCount = endFrame - startFrame + 1;
            // Frames are loaded as path.N for N from startFrame to endFrame, and stored under keys
            // 0 to frameCount - 1.
            string assetNameFormat = path + ".{0}";
            for (int i = startFrame; i <= endFrame; i++)
                animation.Add((i - startFrame), contentManager.Load<Texture2D>(string.Format(assetNameFormat, i)));
        }
    }
}
