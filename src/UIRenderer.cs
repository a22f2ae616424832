/*
 * Draws sprites and text from a 16 by 16 grid of 8-pixel glyphs in one font texture, using the
 * immediate-mode Graphics.DrawTexture. A ']' character in the text acts as a line break. Each
 * glyph is tinted along a colour gradient. The shadowed variants draw eight offset copies in the
 * shadow colour and then the text itself, so all of them end up calling DrawTextFaded.
 */
using UnityEngine;

public class UIRenderer : MonoBehaviour 
{
    [SerializeField]
    private Texture2D fontSprite;

    [SerializeField]
	private float  lineVerticalDistance;
    
    
    int numGlyphsInRow = 16;
    int numGlyphsInColumn = 16;
    int glyphSize = 8;

    public void DrawSprite(Texture2D sprite, Vector2 position)
    {
        Rect rect = new Rect(position.x, position.y, sprite.width, sprite.height);
        Graphics.DrawTexture(rect, sprite);
    }

    /// <summary>
    /// Width comes from the longest ']'-separated line at glyphSize per character; the height is
    /// always one glyph. For example, "ab]cde" gives 24 by 8.
    /// </summary>
    public Vector2 getTextSize(string text)
    {
        string[] lines = text.Split(']');
        if (lines.Length == 1)
        {
            return new Vector2(text.Length * glyphSize, glyphSize);
        }

        string longestLine = lines[0];

        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Length > longestLine.Length)
            {
                longestLine = lines[i];
            }
        }

        return new Vector2(longestLine.Length * glyphSize, glyphSize);
    }

    public void DrawTextFaded(string text, Vector2 position, Color leftColor, Color rightColor)
    {
        // These track the pen position; a ']' resets X to the start and moves Y down by one glyph
        // plus lineVerticalDistance.
        var tmpPositionX = position.x;
        var tmpPositionY = position.y;
        for (int i = 0; i < text.Length; i++)
        {
            if(text[i] == ']')
            {
                tmpPositionX = position.x;
                tmpPositionY -= glyphSize + lineVerticalDistance;
            }
            else{
                // The fade runs over the whole string, ']' included; with 5 characters, index 2
                // gets 0.5. A single character gets 0 and so uses leftColor.
                float fade = text.Length > 1 ? (float)i / (text.Length - 1) : 0f;
                Color color = leftColor + ((rightColor - leftColor) * fade);

                // The character code is the cell index in the font grid, read row by row from the
                // top.
                int glyphIndex = text[i];

                // For 'A' (65), the column is 65 % 16 = 1, giving u = 0.0625, and the row is 65 /
                // 16 = 4, giving v = 1 - 0.25 = 0.75. The negative height makes the span run one
                // cell down from that row's top edge.
                Rect uv = new Rect((glyphIndex % numGlyphsInRow) / (float)numGlyphsInRow,
                                    1.0f - (((glyphIndex / numGlyphsInRow) / (float)numGlyphsInColumn)),
                                    1.0f / numGlyphsInRow,
                                    -1.0f / numGlyphsInColumn);

                Rect rect = new Rect(tmpPositionX, tmpPositionY, glyphSize, glyphSize);

                tmpPositionX += glyphSize;
                    
                Graphics.DrawTexture(rect, fontSprite, uv, 0, 0, 0, 0, color);
            }
            
        }
    }

    public void DrawText(string text, Vector2 position, Color color)
    {
        DrawTextFaded(text, position, color, color);
    }

    public void DrawTextFadedShadowed(string text, Vector2 position, Color leftTextColor, Color rightTextColor, Color shadowColor)
    {
           // The eight one-pixel offsets around the position form an outline. The main text is
           // drawn last so it sits on top.
           DrawText(text, new Vector2(position.x - 1, position.y), shadowColor);
           DrawText(text, new Vector2(position.x + 1, position.y), shadowColor);
           DrawText(text, new Vector2(position.x, position.y - 1), shadowColor);
           DrawText(text, new Vector2(position.x, position.y + 1), shadowColor);
           DrawText(text, new Vector2(position.x - 1, position.y - 1), shadowColor);
           DrawText(text, new Vector2(position.x - 1, position.y + 1), shadowColor);
           DrawText(text, new Vector2(position.x + 1, position.y - 1), shadowColor);
           DrawText(text, new Vector2(position.x + 1, position.y + 1), shadowColor);

           DrawTextFaded(text, position, leftTextColor, rightTextColor);
    }

    public void DrawTextShadowed(string text, Vector2 position, Color textColor, Color shadowColor)
    {
        DrawTextFadedShadowed(text, position, textColor, textColor, shadowColor);
    }
}
