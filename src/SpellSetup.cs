/// <summary>
/// Static table of how many of each spell every campaign makes available. It is built once in the
/// static constructor and read through AvailableSpells, first by campaign and then by spell kind.
/// Campaign.None maps all seven spell kinds to 0. Each of the other five campaigns maps all seven
/// kinds to 1. Every inner table lists the same seven kinds, so a lookup by any of them finds an
/// entry for each listed campaign. AddTime and AddMoves appear in swapped order in the last two
/// campaigns, which affects only code that walks an inner table in order.
/// </summary>
class SpellSetup
{

    static public DictionaryFixed<Campaign, DictionaryFixed<SpellKind, int>> AvailableSpells;
    static SpellSetup()
    {
        AvailableSpells = new DictionaryFixed<Campaign, DictionaryFixed<SpellKind, int>>
        {
            {
                Campaign.None,
                new DictionaryFixed<SpellKind, int>
                {
                    {SpellKind.TimeFreeze, 0 },
                    {SpellKind.Shuffle, 0},
                    {SpellKind.Joker, 0},
                    {SpellKind.Mega, 0},
                    {SpellKind.Killer, 0},
                    {SpellKind.AddMoves, 0},
                    {SpellKind.AddTime, 0},
                }
            },
            {
                Campaign.FirstCampaign,
                new DictionaryFixed<SpellKind, int>
                {
                    {SpellKind.TimeFreeze, 1 },
                    {SpellKind.Shuffle, 1},
                    {SpellKind.Joker, 1},
                    {SpellKind.Mega, 1},
                    {SpellKind.Killer, 1},
                    {SpellKind.AddMoves, 1},
                    {SpellKind.AddTime, 1},
                }
            },
            {
                Campaign.SecondCampaign,
                new DictionaryFixed<SpellKind, int>
                {
                    {SpellKind.TimeFreeze, 1 },
                    {SpellKind.Shuffle, 1},
                    {SpellKind.Joker, 1},
                    {SpellKind.Mega, 1},
                    {SpellKind.Killer, 1},
                    {SpellKind.AddMoves, 1},
                    {SpellKind.AddTime, 1},

                }
            },
            {
                Campaign.ThirdCampaign,
                new DictionaryFixed<SpellKind, int>
                {
                    {SpellKind.TimeFreeze, 1 },
                    {SpellKind.Shuffle, 1},
                    {SpellKind.Joker, 1},
                    {SpellKind.Mega, 1},
                    {SpellKind.Killer, 1},
                    {SpellKind.AddMoves, 1},
                    {SpellKind.AddTime, 1},

                }
            },
            {
                Campaign.FourthCampaign,
                new DictionaryFixed<SpellKind, int>
                {
                    {SpellKind.TimeFreeze, 1 },
                    {SpellKind.Shuffle, 1},
                    {SpellKind.Joker, 1},
                    {SpellKind.Mega, 1},
                    {SpellKind.Killer, 1},
                    {SpellKind.AddTime, 1},
                    {SpellKind.AddMoves, 1},
                }
            },
            {
                Campaign.Update,
                new DictionaryFixed<SpellKind, int>
                {
                    {SpellKind.TimeFreeze, 1 },
                    {SpellKind.Shuffle, 1},
                    {SpellKind.Joker, 1},
                    {SpellKind.Mega, 1},
                    {SpellKind.Killer, 1},
                    {SpellKind.AddTime, 1},
                    {SpellKind.AddMoves, 1},
                }
            },

        };
    }
}
