/*
 * Value record holding the variant, time control and stake of a game offer.
 */
namespace DorleTro.Windows.Models;

public sealed record GameOfferDraft(string Variant, int BaseMinutes, int IncrementSeconds, int StakeCoins);
