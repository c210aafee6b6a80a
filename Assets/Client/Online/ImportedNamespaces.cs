// Namespaces RENRATROOnlinePlayManager imports but takes nothing from (the older hubs, the Java bridge, the logic's view,
// metadata and messaging parts of the original build).
namespace Assets.Scripts.RENRATROHubsOld
{
}

namespace Assets._GarvoVoLibs.Java
{
}

namespace garvoVo.Logic.RENRATRO.View
{
}

namespace garvoVo.Logic.RENRATRO.Model.MetaData
{
}

namespace garvoVo.Logic.Base.Messaging
{
}

namespace garvoVo.Logic.RENRATRO.Messaging.ClientSignals
{
}

namespace garvoVo.Logic.Base.Controller
{
}
