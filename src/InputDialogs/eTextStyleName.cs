/*
 * Two text style names, given the explicit integer values 0 and 1.
 */
namespace InputDialogs {
    public enum eTextStyleName {
        TSSD_Rein = 0,
        Standard = 1,
    }
}
