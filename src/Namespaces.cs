// Namespaces that files import but use nothing from; they only need to exist.

namespace BRIVONOR.Util
{
}

namespace PBX
{
}

namespace NetWork
{
}

namespace MyJSON
{
}

namespace MNU
{
}

namespace GameDataEnum
{
}

namespace TileTypes
{
}
