// Stand-in for EZ GUI (SpriteText): a text label with a colour.
public class SpriteText : SpriteRoot {
	public string Text { get; set; } = "";
}
