/*
 * Replays each space-separated action string on a freshly spawned gun through Host.Frame, then
 * asserts the final cartridge state and the rounds left, counting a pulled magazine as 0.
 */
using StressLevelZero.Props.Weapons;
using Xunit;

public class JobTests
{
    /// <summary>
    /// After a scene load, pulling the magazine is expected to leave the chambered round UNSPENT,
    /// while the same pull without a scene load leaves the gun EMPTY.
    /// </summary>
    [Theory]
    [InlineData("mag3 rb", Gun.CartridgeStates.EMPTY, 3)]
    [InlineData("mag3 right rb", Gun.CartridgeStates.UNSPENT, 2)]
    [InlineData("mag3 right rb fire rb", Gun.CartridgeStates.UNSPENT, 1)]
    [InlineData("mag3 left rb lb", Gun.CartridgeStates.UNSPENT, 2)]
    [InlineData("mag3 right rb pull", Gun.CartridgeStates.EMPTY, 0)]
    [InlineData("mag3 right rb scene fire", Gun.CartridgeStates.UNSPENT, 1)]
    [InlineData("mag3 right rb scene pull", Gun.CartridgeStates.UNSPENT, 0)]
    public void FramesPlayAsTheModSays(string actions, Gun.CartridgeStates state, int rounds)
    {
        var gun = Host.Spawn();
        foreach (var action in actions.Split(' ')) Host.Frame(gun, action);
        Assert.Equal(state, gun.cartridgeState);
        Assert.Equal(rounds, gun.magazineSocket.GetMagazine()?._ammoCount ?? 0);
    }
}
