/// <summary>
/// Four priority levels; Default comes last, so its underlying value 3 exceeds High's 2.
/// </summary>
public enum MessagePriority
{
    Low,
    Medium,
    High,
    Default,
}
