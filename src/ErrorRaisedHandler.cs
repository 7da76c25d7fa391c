/// <summary>
/// Event handler signature that receives the sender and an ErrorArgs payload.
/// </summary>
public delegate void ErrorRaisedHandler(object sender, ErrorArgs e);
