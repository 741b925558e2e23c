/*
 * Stand-in for the Windows shell string call of shlwapi.dll: StrCmpLogicalW, which compares two
 * strings as Explorer sorts file names.
 *   [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)] int StrCmpLogicalW(string psz1, string psz2);
 * Strings are UTF-16. As on Windows: letters compare without regard to case, a run of digits
 * compares by its numeric value and sorts before other characters; returns -1, 0 or 1.
 */
#include <stddef.h>
#include <stdint.h>

static int is_digit(uint16_t c)
{
    return c >= '0' && c <= '9';
}

static uint16_t fold(uint16_t c)
{
    return (c >= 'a' && c <= 'z') ? (uint16_t)(c - 'a' + 'A') : c;
}

int StrCmpLogicalW(const uint16_t *psz1, const uint16_t *psz2)
{
    if (psz1 == NULL || psz2 == NULL)
        return psz1 == psz2 ? 0 : (psz1 == NULL ? -1 : 1);
    while (*psz1 && *psz2)
    {
        if (is_digit(*psz1) && is_digit(*psz2))
        {
            const uint16_t *e1, *e2;
            int len1, len2;
            /* Leading zeros do not count towards the value. */
            while (*psz1 == '0' && is_digit(psz1[1]))
                psz1++;
            while (*psz2 == '0' && is_digit(psz2[1]))
                psz2++;
            for (e1 = psz1; is_digit(*e1); e1++)
                ;
            for (e2 = psz2; is_digit(*e2); e2++)
                ;
            len1 = (int)(e1 - psz1);
            len2 = (int)(e2 - psz2);
            if (len1 != len2)
                return len1 < len2 ? -1 : 1;
            for (; psz1 < e1; psz1++, psz2++)
            {
                if (*psz1 != *psz2)
                    return *psz1 < *psz2 ? -1 : 1;
            }
            continue;
        }
        if (is_digit(*psz1) != is_digit(*psz2))
            return is_digit(*psz1) ? -1 : 1;
        if (fold(*psz1) != fold(*psz2))
            return fold(*psz1) < fold(*psz2) ? -1 : 1;
        psz1++;
        psz2++;
    }
    if (*psz1 == *psz2)
        return 0;
    return *psz1 == 0 ? -1 : 1;
}
