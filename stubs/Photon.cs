// Stand-in for Photon's namespaces: the scripts name them in `using` lines and call nothing in them.
namespace Photon.Pun { }
namespace Photon.Realtime { }
