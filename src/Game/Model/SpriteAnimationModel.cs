/*
 * Describes a named sprite animation: a frame interval, a play mode of Once, Loop or Return, and
 * the ordered sprite names, copied from the params array into a list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Client.Game.Model
{
    public class SpriteAnimationModel
    {
        public enum PlayType
        {
            Once,
            Loop,
            Return,
        }

        public string key;
        public float interval;
        public PlayType playType;
        public List<string> spriteNameList;

        public SpriteAnimationModel(string key, float interval, PlayType playType, params string[] spriteNames)
        {
            this.key = key;
            this.interval = interval;
            this.playType = playType;
            this.spriteNameList = spriteNames.ToList();
        }
    }
}
