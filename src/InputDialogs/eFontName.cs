/*
 * Lists font name choices as an enum, each pinned to an explicit integer from 0 to 7.
 */
namespace InputDialogs {
    public enum eFontName {
        Tssdeng = 0,
        ChineseText = 1,
        Txt = 2,
        China = 3,
        ChineseBig = 4,
        Tssdeng2 = 5,
        ChineseSimplified = 6,
        Complex = 7,
    }
}
