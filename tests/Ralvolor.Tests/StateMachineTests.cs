/*
 * Walks the connection StateMachine from Idle through Discovering to Connected and back to Idle,
 * and checks that a second Connected or a scan while connected throws.
 */
using System;
using Zenvafen.Ralvolor.Core.StateMachine;
using Xunit;

namespace Ralvolor.Tests
{
    /// <summary>The connection state machine's table (no screen reaches a refused transition).</summary>
    public class StateMachineTests
    {
        [Fact]
        public void FollowsItsTable_AndRefusesConnectedTwice()
        {
            var machine = new StateMachine();
            Assert.IsType<IdleState>(machine.CurrentState);
            machine.StartScan();
            Assert.IsType<DiscoveringState>(machine.CurrentState);
            machine.Connected(null);
            Assert.IsType<ConnectedState>(machine.CurrentState);

            // Assert.Throws matches the exact type, so refused transitions throw a plain
            // Exception, not a subtype.
            Assert.StartsWith("Invalid transition", Assert.Throws<Exception>(() => machine.Connected(null)).Message);
            Assert.Throws<Exception>(() => machine.StartScan());

            machine.Disconnected();
            Assert.IsType<IdleState>(machine.CurrentState);
        }
    }
}
