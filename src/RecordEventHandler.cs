/// <summary>
/// Event handler signature that receives the sender and a RecordEventArgs payload.
/// </summary>
public delegate void RecordEventHandler(object sender, RecordEventArgs e);
