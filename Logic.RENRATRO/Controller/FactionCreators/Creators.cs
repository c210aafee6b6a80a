using garvoVo.Logic.RENRATRO.Model;

namespace garvoVo.Logic.RENRATRO.Controller.FactionCreators
{
    // The faction screen previews a faction through these (PlayersManager); see FactionCreator.
    public static class WitchesCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Witches, currentRules);
        }
    }

    public static class AurenCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Auren, currentRules);
        }
    }

    public static class HalflingsCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Halflings, currentRules);
        }
    }

    public static class CultistsCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Cultists, currentRules);
        }
    }

    public static class AlchemistsCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Alchemists, currentRules);
        }
    }

    public static class DarklingsCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Darklings, currentRules);
        }
    }

    public static class EngineersCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Engineers, currentRules);
        }
    }

    public static class DwarvesCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Dwarves, currentRules);
        }
    }

    public static class MermaidsCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Mermaids, currentRules);
        }
    }

    public static class SwarmlingsCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Swarmlings, currentRules);
        }
    }

    public static class ChaosMagiciansCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.ChaosMagicians, currentRules);
        }
    }

    public static class GiantsCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Giants, currentRules);
        }
    }

    public static class FakirsCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Fakirs, currentRules);
        }
    }

    public static class NomadsCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Nomads, currentRules);
        }
    }

    public static class IceMaidensCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.IceMaidens, currentRules);
        }
    }

    public static class YetisCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Yetis, currentRules);
        }
    }

    public static class AcolytesCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Acolytes, currentRules);
        }
    }

    public static class DragonlordsCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Dragonlords, currentRules);
        }
    }

    public static class ShapeshiftersCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Shapeshifters, currentRules);
        }
    }

    public static class RiverwalkersCreator
    {
        public static void Create(Player player, bool currentRules)
        {
            FactionCreator.Create(player, FactionType.Riverwalkers, currentRules);
        }
    }
}
