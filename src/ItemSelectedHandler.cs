/// <summary>
/// Event handler signature that receives the sender and an ItemEventArgs payload.
/// </summary>
public delegate void ItemSelectedHandler(object sender, ItemEventArgs e);
