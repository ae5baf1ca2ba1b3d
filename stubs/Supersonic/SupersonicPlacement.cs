// Stand-in for the Supersonic ads SDK's placement object: passed with a reward; the game reads nothing from it.
/// <summary>The placement that a rewarded video's reward came from. The game only receives it.</summary>
public class SupersonicPlacement
{
}
