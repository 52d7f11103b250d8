using System.Collections.Generic;
using System.Linq;
using Xunit;

// The broker ring: a key keeps its node, and moves to another one only when its node is removed.
public class ConsistentHashTests
{
	[Fact]
	public void KeyKeepsItsNodeUntilTheNodeIsRemoved()
	{
		List<Server> servers = new[] { "10.0.0.1:80", "10.0.0.2:80", "10.0.0.3:80" }.Select(a => new Server(a)).ToList();
		ConsistentHash<Server> ring = new ConsistentHash<Server>();
		ring.Init(servers);

		Server node = ring.GetNode("device-42");
		Assert.Same(node, ring.GetNode("device-42"));
		Assert.Equal(3, Enumerable.Range(0, 100).Select(i => ring.GetNode("device-" + i)).Distinct().Count());

		ring.Remove(node);
		Server next = ring.GetNode("device-42");
		Assert.NotSame(node, next);
		Assert.Contains(next, servers);
	}
}
