/*
 * Rule tile whose This and NotThis rules compare sibling groups instead of tile identity, so
 * different tiles in one group join up; other neighbor rules fall back to the base check.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu]
public class ExampleSiblingRuleTile : RuleTile
{

    public enum SiblingGroup
    {
        Poles, Terrain
    }

    public SiblingGroup siblingGroup;

    public override bool RuleMatch(int neighbor, TileBase other)
    {
        // Override tiles are judged by the tile instance they wrap.
        if (other is RuleOverrideTile)
            other = (other as RuleOverrideTile).m_InstanceTile;

        switch (neighbor)
        {
            case TilingRule.Neighbor.This: return other is ExampleSiblingRuleTile && (other as ExampleSiblingRuleTile).siblingGroup == siblingGroup;
            case TilingRule.Neighbor.NotThis: return !(other is ExampleSiblingRuleTile && (other as ExampleSiblingRuleTile).siblingGroup == siblingGroup);
        }
        return base.RuleMatch(neighbor, other);
    }
}
