/// <summary>
/// Lists the ways an animation conflict can be decided, with reserved as the zero value.
/// </summary>
public enum GLUAnimationConflictDecisionType {
    reserved,
    replace,
    waitUntilFinished,
    runParallel
}
