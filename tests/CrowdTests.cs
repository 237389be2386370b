/*
 * Checks chapter 3's moving extras: a walker followed for thirty simulated seconds must come
 * within two units of at least two distinct targets, and a boy who starts not ready must stand
 * exactly at his destination after five seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CrowdTests : GameTest
{
    [Fact]
    public void WalkerHeadsForATargetAndPicksAnotherOnArrival()
    {
        Chapter(3);
        var walker = Find("Walker1").transform;
        var targets = Get<Extras>("Walker1").targets.Select(t => t.transform.position).ToArray();
        var reached = new HashSet<Vector3>();
        // 1800 frames of 1/60 s make thirty seconds.
        for (var frame = 0; frame < 30 * 60; frame++)
        {
            Engine.Frame(1 / 60f);
            reached.UnionWith(targets.Where(t => Vector3.Distance(t, walker.position) < 2));
        }
        Assert.True(reached.Count >= 2);
    }

    [Fact]
    public void BoyWalksToHisDestinationOnceReady()
    {
        Chapter(3);
        var boy = Get<BoysWalking>("WalkingBoy");
        Assert.False(boy.isReadyToWalk);
        Run("wait 5");
        Assert.Equal(boy.destination.transform.position, boy.transform.position);
    }
}
