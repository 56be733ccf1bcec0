// The map, the fight and the heroes (merged into Scenes.cs when done).
using System;
using System.Collections.Generic;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;

static partial class Scenes
{
    /// <summary>The hero of each weapon (Player/0-12), and the keyframes of its animations.</summary>
    static void Heroes()
    {
        for (int weapon = 0; weapon <= 12; weapon++)
        {
            Engine.Resources["Player/" + weapon] = Engine.NewPrefab("Hero" + weapon, go =>
            {
                go.AddComponent<SkeletonAnimation>();
                go.AddComponent<ExplosionRagdoll2D>();
                BowPlayer bow = go.AddComponent<BowPlayer>();
                Fill(bow);
            });
        }
        Spine.AnimationState.SetDuration("attack", 0.5f);
        Spine.AnimationState.AddKeyframeEvent("attack", 0.2f, "attack");
    }
}
