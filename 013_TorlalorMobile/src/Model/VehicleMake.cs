/*
 * Maps make codes to display names using ordinal, case-insensitive whole-string comparisons.
 * Checks run top to bottom and the first match returns, and several codes share one name. Null,
 * empty and unlisted codes all give null.
 */
using System;

namespace Torlalor.Mobile.Model
{
    class VehicleMake
    {
        public static string GetFriendlyName(string make)
        {
            // Returns before any comparison, so callers see the same null as for an unlisted code.
            if (string.IsNullOrEmpty(make))
            {
                return null;
            }
            // OrdinalIgnoreCase folds case but applies no culture rules or trimming, so "dtdsc"
            // matches while "DTDSC " with a trailing space does not.
            if (string.Compare(make, "DTDSC", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "DSDC", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "Detroit Diesel";
            }
            if (string.Compare(make, "MRCBN", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "Mercedes Benz";
            }
            if (string.Compare(make, "CTRPL", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "CATPL", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "Caterpillar";
            }
            if (string.Compare(make, "CMMNS", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "Torlalor";
            }
            // A group of alternative codes for one name. Supporting another code means adding one
            // more comparison to the matching group.
            if (string.Compare(make, "ALLSN", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "LLSN", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "AGEN3", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "AGEN4", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "AGEN5", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "Allison";
            }
            if (string.Compare(make, "WABCO", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "MERWB", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "MWVCS", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "WAABS", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "WHYD", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "Meritor WABCO";
            }
            if (string.Compare(make, "BNDWS", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "BEND", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "Bendix";
            }
            // Whole-string matching means "INT" matches only itself, so a longer code such as
            // "INTL" falls through unless it is listed.
            if (string.Compare(make, "INT", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "TRW355", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "INTDLB", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "International";
            }
            if (string.Compare(make, "MACK", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "Mack";
            }
            if (string.Compare(make, "FRGHT", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "DTNA", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "Freightliner";
            }
            if (string.Compare(make, "EATON", StringComparison.OrdinalIgnoreCase) == 0 ||
                string.Compare(make, "EATVR", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "Eaton";
            }
            if (string.Compare(make, "VOLVO", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return "Volvo";
            }

            // Reached for any code not listed above, so callers get null and handle it themselves.
            return null;
        }
    }
}
