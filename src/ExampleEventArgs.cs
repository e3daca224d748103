/// <summary>
/// Class used to test EventArgs functionality. 
/// </summary>
class ExampleEventArgs : MessageEventArgs
{
}
