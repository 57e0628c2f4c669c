/*
 * Lists the supported sales regions as an enum; none = 0 is also the value of an unset Region.
 */
namespace LanteMex {
  /// <summary>
  /// Enumerates all supported countries
  /// </summary>
  public enum Region {
    /// <summary>No default.</summary>
    none = 0,
    /// <summary>
    /// Each region has an explicit value, running contiguously from 1, so reordering members does
    /// not change stored numbers, and a new region takes the next free value.
    /// </summary>
    united_states = 1,
    japan = 2,
    canada = 3,
    taiwan = 4,
    hong_kong = 5,
    united_kingdom = 6,
    ireland = 7,
    belgium = 8,
    luxembourg = 9,
    netherlands = 10,
    france = 11,
    germany = 12,
    austria = 13,
    switzerland = 14,
    italy = 15,
    portugal = 16,
    denmark = 17,
    finland = 18,
    norway = 19,
    sweden = 20,
    australia = 21,
    new_zealand = 22,
    spain = 23,
    russia = 24,
    united_arab_emirates = 25,
    south_africa = 26,
    singapore = 27,
    korea = 28,
    bulgaria = 29,
    croatia = 30,
    romania = 31,
    slovenia = 32,
    czech_republic = 33,
    hungary = 34,
    poland = 35,
    slovakia = 36,
    turkey = 37,
    saudi_arabia = 38,
    bahrain = 39,
    kuwait = 40,
    lebanon = 41,
    oman = 42,
    qatar = 43,
    israel = 44,
    malta = 45,
    iceland = 46,
    greece = 47,
    cyprus = 48,
    india = 49,
    mexico = 50,
    chile = 51,
    peru = 52,
    argentina = 53,
    colombia = 54,
    brazil = 55,
    malaysia = 56,
    indonesia = 57,
    thailand = 58,
    china = 59,
    traditional_chinese = 60
  }
}
