using System;

namespace Elvelix.Interfaces.Payment;

/// <summary>
/// Base for prompts raised during a payment. Each subclass builds its own reply to match its
/// InputType, so an unknown InputType string reaches the POS app as is.
/// </summary>
public abstract class PosUserInputRequest
{
    /// <summary>
    /// For Boolean input use "BOOLEAN".
    /// For PIN or text use “STRING”.
    /// For digits and code use "NUMERIC".
    /// For menu like use "MENU_ITEM".
    /// IMPORTANT! POS apps can be start bugging if unknown @InputType will be received in some methods!
    /// </summary>
    public string InputType { get; set; }
    /// <summary>
    /// Prompt text to be displayed.
    /// </summary>
    public string PromptText { get; set; }
    /// <summary>
    /// Additional data - text,amount,etc
    /// </summary>
    public object InputData { get; set; }
    /// <summary>
    /// Generates a callback response for Pax
    /// </summary>
    /// <returns>A UserInputResponse depending on the InputType and data</returns>
    public abstract PosInputResponse GenerateInputResponse();

}
