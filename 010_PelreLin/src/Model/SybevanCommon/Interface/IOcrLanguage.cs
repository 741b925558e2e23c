/*
 * Pairs an OCR language ID with the name shown to users.
 */
namespace PelreLin.Model.SybevanCommon.Interface
{
	public interface IOcrLanguage
    {
        string OcrLanguageId { get; }
        string DisplayName { get; }
    }
}
