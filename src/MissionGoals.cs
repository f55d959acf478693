/// <summary>
/// What a mission's act is about; matched together with its action.
/// </summary>
public enum MissionGoals{Car, Engine, Tire, Health, Tank, Level};
