// Namespaces that files import but take nothing from: the sign-in and achievement plugin's and the
// engine's scene management. They are declared empty so those imports compile.
namespace GooglePlayGames.BasicApi.Multiplayer
{
}

namespace UnityEngine.SceneManagement
{
}
