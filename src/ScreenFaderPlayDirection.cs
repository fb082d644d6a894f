/// <summary>
/// Names four fade orders: in-out, out-in, in only, out only.
/// </summary>
public enum ScreenFaderPlayDirection { FadeInOut, FadeOutIn, FadeIn, FadeOut }
