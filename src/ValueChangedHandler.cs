/// <summary>
/// Event handler signature that receives the sender and a ValueChangedArgs payload.
/// </summary>
public delegate void ValueChangedHandler(object sender, ValueChangedArgs e);
