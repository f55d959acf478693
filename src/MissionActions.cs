/// <summary>
/// The kinds of act a mission counts, matched by equality in CheckMissions.
/// </summary>
public enum MissionActions{Upgrade, Buy, BuyCarNo};
