/// <summary>
/// Annotation choices for a plus button: none, bubble or inline, numbered from zero.
/// </summary>
public enum AN_PlusBtnAnnotation
{
	ANNOTATION_NONE = 0,
	ANNOTATION_BUBBLE = 1,
	ANNOTATION_INLINE = 2
}
