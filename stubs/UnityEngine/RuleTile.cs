// Stand-in for Unity's API, written for this project: RuleTile and RuleOverrideTile of the 2D Tilemap Extras.
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public class RuleTile : TileBase
    {
        public class TilingRule
        {
            public class Neighbor
            {
                public const int This = 1;
                public const int NotThis = 2;
            }
        }

        /// <summary>Whether a neighbouring tile meets one neighbour rule of this tile.</summary>
        public virtual bool RuleMatch(int neighbor, TileBase other)
        {
            switch (neighbor)
            {
                case TilingRule.Neighbor.This: return other == this;
                case TilingRule.Neighbor.NotThis: return other != this;
            }
            return true;
        }
    }

    public class RuleOverrideTile : TileBase
    {
        public RuleTile m_InstanceTile;
    }
}
