/// <summary>
/// Event handler signature that receives the sender and a CommandArgs payload.
/// </summary>
public delegate void CommandExecutedHandler(object sender, CommandArgs e);
