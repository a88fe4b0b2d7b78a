// Stand-in for two libraries the game imports and does not use: a namespace needs a type to exist.
namespace ExitGames.Client.Photon {
	internal static class Placeholder {
	}
}

namespace Bitfire.Common {
	internal static class Placeholder {
	}
}
