/*
 * Lists the interface languages as an enum numbered from zero in declaration order, so each value
 * is its position.
 */
namespace LanteMex {
  /// <summary>
  /// Enumerates all available languages for this project
  /// </summary>
  public enum Language {
    english = 0,
    french,
    german,
    spanish,
    italian,
    dutch,
    portuguese,
    russian,
    japanese,
    korean,
    tchinese,
    schinese,
    finnish,
    swedish,
    danish,
    norwegian,
    polish
  }
}
