/*
 * Declares the shared enumerations for illness stages, soldier classes, combat situations, terrain
 * types, event outcomes and event option requirements.
 */
namespace Enums
{
    // MAIN GAME ENUMS

    public enum Infection { none, incubation, prodomal, illness }
    /// <summary>
    /// Unit steps Sickness and Infection up or down by one value, so the order declared here is the
    /// order of progression.
    /// </summary>
    public enum Sickness  { healthy, signs, symptoms, active }
    public enum SoldierClass { Infantry, Medic, Sharpshooter, Demolition }

    public enum CombatSituation { Defensive, Offensive, Flanking }

    public enum TileType { All, Jungle, Deep_Jungle, Light_Jungle, Marsh, River, Road }

    public enum EventOutcomes { UnitHealthChange, RandomUnitHealthChange, SquadMoraleChange, UnitMoraleChange, NoOutcome, SelectedUnitHealthChange }
    public enum EventOptionsRequirements { No_Requirements, Have_Sniper, Have_Supplies, Have_Medical_Supplies, Have_Dead_Squad_Member}
}
