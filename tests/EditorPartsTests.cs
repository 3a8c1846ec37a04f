/*
 * Checks VertLock's list of unique vertex positions, each with a lock flag, and WireManager's
 * static list of enabled connectors.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.ProBuilder;
using WireBuilder;
using Xunit;

public class EditorPartsTests
{
    [Fact]
    public void VertLockListsEachPositionOnceAndKeepsItsLocks()
    {
        Host.Reset();
        ProBuilderMesh mesh = new GameObject("Ramp").AddComponent<ProBuilderMesh>();
        mesh.positions = new List<Vector3> { Vector3.zero, Vector3.right, Vector3.zero, Vector3.up, Vector3.right };
        VertLock locks = mesh.gameObject.AddComponent<VertLock>();
        Game.Set(locks, "mesh", mesh);
        locks.GetVerts();
        // Positions 0 and 2 are both zero, and 1 and 4 are both right, so only the first index of
        // each position stays: 0, 1 and 3.
        Assert.Equal(new List<int> { 0, 1, 3 }, locks.Indices);
        Assert.Equal(new List<Vector3> { Vector3.zero, Vector3.right, Vector3.up }, locks.LockLocations);
        Assert.Equal(new bool[3], locks.GetLocks);

        locks.LockUnlockAll(true);
        // An index past the three entries reads as unlocked.
        Assert.True(locks.Locked(2) && !locks.Locked(3));
        locks.SetLocks(new[] { true, false });
        Assert.False(locks.Locked(1));
        locks.BuildLockList();
        // The rebuilt list keeps the two flags passed to SetLocks and leaves the third false.
        Assert.Equal(new[] { true, false, false }, locks.GetLocks);
        locks.SetVertHeight(2, Vector3.one);
        Assert.Equal(Vector3.one, locks.LockLocations[2]);
        mesh.positions[3] = new Vector3(0, 5, 0);
        locks.UpdateVertPositions();
        // Entry 2 maps to mesh index 3 through Indices, so UpdateVertPositions picks up its new
        // height.
        Assert.Equal(new Vector3(0, 5, 0), locks.LockLocations[2]);
        locks.ShowHideButtons();
        Assert.False(locks.ButtonsOn);
    }

    [Fact]
    public void TheWireManagerListsTheEnabledConnectors()
    {
        Host.Reset();
        // The list is static and outlives each test, so it is cleared first. Connectors appear in
        // the order they are enabled, and disabling the component or deactivating its object drops
        // them.
        WireManager.connectors.Clear();
        WireConnector a = new GameObject("A").AddComponent<WireConnector>(), b = new GameObject("B").AddComponent<WireConnector>();
        Assert.Equal(new List<WireConnector> { a, b }, WireManager.connectors);
        a.enabled = false;
        b.gameObject.SetActive(false);
        Assert.Empty(WireManager.connectors);
        a.enabled = true;
        Assert.Equal(new List<WireConnector> { a }, WireManager.connectors);
    }
}
