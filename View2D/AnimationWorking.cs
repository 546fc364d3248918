/*
 * Builds a longer, smoother frame list by inserting cross-faded textures between each pair of
 * source textures. It also adds a cross-fade from the last texture back to the first so that the
 * sequence can loop. The constructor stores nothing from its argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LevelDefs;

namespace View2D
{
    public class AnimationWorking
    {
        public AnimationWorking(GraphicsData gData)
        {
            
            
        }

        /// <summary>
        /// Inserts three blends after each texture and after the last one, so n inputs give 4n
        /// outputs. Two textures A and B give A, three A-to-B blends, B, then three B-to-A blends,
        /// which is 8 in all. An empty list throws at list[0]. All textures must have the same
        /// pixel count, because the blend indexes both arrays with one index.
        /// </summary>
        private List<Texture2D> calcFrames(List<Texture2D> list)
        {
            List<Texture2D> ret = new List<Texture2D>();
            int numFrames = 3;
            int pass = 0;
            Texture2D prevTex = list[0];

            foreach (var item in list)
            {
                pass++;
                // The first texture has no predecessor, so blending starts from the second.
                if (pass > 1)
                {
                    Color[] prevColor = new Color[prevTex.Width * prevTex.Height];
                    Color[] currentColor = new Color[item.Width * item.Height];

                    // i runs 1 to 3, so the weights are 2/3 and 1/3, then 1/3 and 2/3, then 0 and
                    // 1. The last blend is therefore a copy of the current texture, added before
                    // it.
                    for (int i = 1; i < numFrames + 1; i++)
                    {
                        Color[] blendedColors = new Color[prevColor.Length];
                        prevTex.GetData(prevColor);
                        item.GetData(currentColor);

                        for (int j = 0; j < currentColor.Length; j++)
                        {
                            // Per channel, each value is a weighted sum cast to byte, which
                            // truncates. For example, prev 90 and current 180 at i=1 give 60 + 60
                            // = 120.
                            blendedColors[j] = new Color((byte)((float)(numFrames - i) / numFrames * prevColor[j].R + (float)i / numFrames * currentColor[j].R),
                                (byte)((float)(numFrames - i) / numFrames * prevColor[j].G + (float)i / numFrames * currentColor[j].G),
                                (byte)((float)(numFrames - i) / numFrames * prevColor[j].B + (float)i / numFrames * currentColor[j].B),
                                (byte)((float)(numFrames - i) / numFrames * prevColor[j].A + (float)i / numFrames * currentColor[j].A));
                        }

                        // The new texture copies the device, size, format and mipmap flag of the
                        // source, and SetData fills its top level.
                        Texture2D tex = new Texture2D(item.GraphicsDevice, item.Width, item.Height,
                            item.LevelCount > 1, item.Format);
                        tex.SetData(blendedColors);

                        ret.Add(tex);
                    }
                }
                ret.Add(item);
                prevTex = item;

                // After the last texture, this blends from it back to ret[0], the first input
                // texture, to close the loop. With a single input, this adds three copies of that
                // texture.
                if (pass == list.Count)
                {
                    Color[] prevColor = new Color[prevTex.Width * prevTex.Height];
                    Color[] currentColor = new Color[ret[0].Width * ret[0].Height];

                    for (int i = 1; i < numFrames + 1; i++)
                    {
                        Color[] blendedColors = new Color[prevColor.Length];
                        prevTex.GetData(prevColor);
                        ret[0].GetData(currentColor);

                        for (int j = 0; j < currentColor.Length; j++)
                        {
                            blendedColors[j] = new Color((byte)((float)(numFrames - i) / numFrames * prevColor[j].R + (float)i / numFrames * currentColor[j].R),
                                (byte)((float)(numFrames - i) / numFrames * prevColor[j].G + (float)i / numFrames * currentColor[j].G),
                                (byte)((float)(numFrames - i) / numFrames * prevColor[j].B + (float)i / numFrames * currentColor[j].B),
                                (byte)((float)(numFrames - i) / numFrames * prevColor[j].A + (float)i / numFrames * currentColor[j].A));
                        }

                        Texture2D tex = new Texture2D(ret[0].GraphicsDevice, ret[0].Width, ret[0].Height,
                            ret[0].LevelCount > 1, ret[0].Format);
                        tex.SetData(blendedColors);

                        ret.Add(tex);
                    }
                }

            }

            return ret;
        }






    }
}
