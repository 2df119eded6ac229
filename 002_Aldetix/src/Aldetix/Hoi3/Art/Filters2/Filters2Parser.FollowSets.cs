/*
 * Holds the ANTLR follow sets for Filters2Parser. Each static BitSet, named as element_in_rule
 * plus a number, lists the token types that may come right after that element inside that rule.
 * Parsing rules hand these sets to the ANTLR runtime as they match a token or enter a sub-rule.
 * The runtime combines the sets on its stack to decide whether a stray token can be dropped or a
 * missing one assumed, and where to resync after an error. The static constructor fills every
 * field once, so all parser instances share the same set objects.
 */
namespace Aldetix.Hoi3.Art.Filters2 {
using System.Collections;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;


using System.Runtime.CompilerServices;

public partial class Filters2Parser : Parser
{
    private static partial class Follow
    {
        /// <summary>
        /// The CLR runs this static constructor once, before the first read of any Follow field, so
        /// a rule never sees an unassigned set. Each BitSet is built from one 64-bit word in which
        /// bit n marks token type n, so every value here can only name token types 0 to 63.
        /// </summary>
        static Follow()
        {
            // The expression rule has only these two entries. The EOF entry holds 0x2, which is
            // also the value on the last element of most rules below.
            _andexpression_in_expression45 = new BitSet(new ulong[]{0x0000000000000000UL});
            _EOF_in_expression47 = new BitSet(new ulong[]{0x0000000000000002UL});
            // Both orexpression entries in andexpression hold 0x12, the 0x2 bit plus the 0x10 bit.
            // Because the two entries match, the follow set after the first operand and after a
            // later one is the same.
            _orexpression_in_andexpression61 = new BitSet(new ulong[]{0x0000000000000012UL});
            // The same wide value 0x00000033FFFFFC40 also sits on the OR entry and on the LPAR
            // entry in atom. NOT's set below differs from it only in bit 0x20000000.
            _AND_in_andexpression64 = new BitSet(new ulong[]{0x00000033FFFFFC40UL});
            _orexpression_in_andexpression67 = new BitSet(new ulong[]{0x0000000000000012UL});
            // Both notexpression entries in orexpression hold 0x0000000400000002, the 0x2 bit plus
            // the bit at 0x400000000. The same value appears on either side of the OR entry.
            _notexpression_in_orexpression79 = new BitSet(new ulong[]{0x0000000400000002UL});
            _OR_in_orexpression82 = new BitSet(new ulong[]{0x00000033FFFFFC40UL});
            _notexpression_in_orexpression85 = new BitSet(new ulong[]{0x0000000400000002UL});
            // NOT's set is the wide AND/OR set with bit 0x20000000 cleared, so the token type for
            // that bit is not among those accepted right after NOT.
            _NOT_in_notexpression100 = new BitSet(new ulong[]{0x00000033DFFFFC40UL});
            // Both atom entries in notexpression carry only 0x2, the same value as every cmd entry
            // below.
            _atom_in_notexpression103 = new BitSet(new ulong[]{0x0000000000000002UL});
            _atom_in_notexpression107 = new BitSet(new ulong[]{0x0000000000000002UL});
            _cmd_in_atom118 = new BitSet(new ulong[]{0x0000000000000002UL});
            _LPAR_in_atom122 = new BitSet(new ulong[]{0x00000033FFFFFC40UL});
            // Inside the bracketed branch of atom, the entry before RPAR holds the single bit
            // 0x0000000800000000. Every entry named right before an RPAR entry below holds this
            // bit, either alone or together with 0x20.
            _andexpression_in_atom125 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_atom127 = new BitSet(new ulong[]{0x0000000000000002UL});
            // All twenty-five cmd entries share 0x2, the same value as cmd_in_atom118. What may
            // follow a command therefore comes from the sets pushed by the rules that reach cmd.
            _form_in_cmd139 = new BitSet(new ulong[]{0x0000000000000002UL});
            _size_in_cmd143 = new BitSet(new ulong[]{0x0000000000000002UL});
            _sizef_in_cmd147 = new BitSet(new ulong[]{0x0000000000000002UL});
            _min_in_cmd151 = new BitSet(new ulong[]{0x0000000000000002UL});
            _minf_in_cmd155 = new BitSet(new ulong[]{0x0000000000000002UL});
            _max_in_cmd159 = new BitSet(new ulong[]{0x0000000000000002UL});
            _maxf_in_cmd163 = new BitSet(new ulong[]{0x0000000000000002UL});
            _one_in_cmd167 = new BitSet(new ulong[]{0x0000000000000002UL});
            _onef_in_cmd171 = new BitSet(new ulong[]{0x0000000000000002UL});
            _none_in_cmd175 = new BitSet(new ulong[]{0x0000000000000002UL});
            _nonef_in_cmd179 = new BitSet(new ulong[]{0x0000000000000002UL});
            _only_in_cmd183 = new BitSet(new ulong[]{0x0000000000000002UL});
            _onlyf_in_cmd187 = new BitSet(new ulong[]{0x0000000000000002UL});
            _more_in_cmd191 = new BitSet(new ulong[]{0x0000000000000002UL});
            _moref_in_cmd195 = new BitSet(new ulong[]{0x0000000000000002UL});
            _moreeq_in_cmd199 = new BitSet(new ulong[]{0x0000000000000002UL});
            _moreeqf_in_cmd203 = new BitSet(new ulong[]{0x0000000000000002UL});
            _most_in_cmd207 = new BitSet(new ulong[]{0x0000000000000002UL});
            _mostf_in_cmd211 = new BitSet(new ulong[]{0x0000000000000002UL});
            _mosteq_in_cmd215 = new BitSet(new ulong[]{0x0000000000000002UL});
            _mosteqf_in_cmd219 = new BitSet(new ulong[]{0x0000000000000002UL});
            _least_in_cmd223 = new BitSet(new ulong[]{0x0000000000000002UL});
            _leastf_in_cmd227 = new BitSet(new ulong[]{0x0000000000000002UL});
            _leasteq_in_cmd231 = new BitSet(new ulong[]{0x0000000000000002UL});
            _leasteqf_in_cmd235 = new BitSet(new ulong[]{0x0000000000000002UL});
            // Every command rule keeps one shape. Its keyword entry holds 0x4000, its LPAR entry
            // holds the bit for the argument after it, and its RPAR entry ends with 0x2.
            _FORM_in_form247 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_form249 = new BitSet(new ulong[]{0x0000000000000080UL});
            _FORMATION_in_form251 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_form253 = new BitSet(new ulong[]{0x0000000000000002UL});
            // size has two runs, numbered from 269 and from 290. The first run has four entries
            // with one INT between LPAR and RPAR; the second has six, with INT, COM, INT. Both
            // runs use the same keyword and LPAR sets.
            _SIZE_in_size269 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_size271 = new BitSet(new ulong[]{0x0000000000000200UL});
            _INT_in_size273 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_size275 = new BitSet(new ulong[]{0x0000000000000002UL});
            _SIZE_in_size290 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_size292 = new BitSet(new ulong[]{0x0000000000000200UL});
            // In the second run the first INT holds 0x20, and COM holds 0x200, the same bit as
            // after LPAR, so the second INT is checked against the same set as the first.
            _INT_in_size294 = new BitSet(new ulong[]{0x0000000000000020UL});
            _COM_in_size296 = new BitSet(new ulong[]{0x0000000000000200UL});
            _INT_in_size298 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_size300 = new BitSet(new ulong[]{0x0000000000000002UL});
            // sizef's values are identical to size's, entry for entry, so a change to one needs
            // the matching change in the other.
            _SIZEF_in_sizef318 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_sizef320 = new BitSet(new ulong[]{0x0000000000000200UL});
            _INT_in_sizef322 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_sizef324 = new BitSet(new ulong[]{0x0000000000000002UL});
            _SIZEF_in_sizef338 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_sizef340 = new BitSet(new ulong[]{0x0000000000000200UL});
            _INT_in_sizef342 = new BitSet(new ulong[]{0x0000000000000020UL});
            _COM_in_sizef344 = new BitSet(new ulong[]{0x0000000000000200UL});
            _INT_in_sizef346 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_sizef348 = new BitSet(new ulong[]{0x0000000000000002UL});
            // min, minf, max and maxf share one pattern: LPAR holds 0x100, IDENT holds 0x20, COM
            // holds 0x300, and INT holds the pre-RPAR bit.
            _MIN_in_min366 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_min368 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_min371 = new BitSet(new ulong[]{0x0000000000000020UL});
            // 0x300 is the union of the 0x100 set after LPAR here and the 0x200 set after LPAR in
            // size, so after the comma both bits are accepted.
            _COM_in_min373 = new BitSet(new ulong[]{0x0000000000000300UL});
            _INT_in_min377 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_min379 = new BitSet(new ulong[]{0x0000000000000002UL});
            _MINF_in_minf398 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_minf400 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_minf403 = new BitSet(new ulong[]{0x0000000000000020UL});
            _COM_in_minf405 = new BitSet(new ulong[]{0x0000000000000300UL});
            _INT_in_minf409 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_minf411 = new BitSet(new ulong[]{0x0000000000000002UL});
            _MAX_in_max430 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_max432 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_max435 = new BitSet(new ulong[]{0x0000000000000020UL});
            _COM_in_max437 = new BitSet(new ulong[]{0x0000000000000300UL});
            _INT_in_max441 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_max443 = new BitSet(new ulong[]{0x0000000000000002UL});
            _MAXF_in_maxf462 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_maxf464 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_maxf467 = new BitSet(new ulong[]{0x0000000000000020UL});
            _COM_in_maxf469 = new BitSet(new ulong[]{0x0000000000000300UL});
            _INT_in_maxf473 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_maxf475 = new BitSet(new ulong[]{0x0000000000000002UL});
            // one, onef, none, nonef, only and onlyf share a pattern in which both IDENT entries
            // hold 0x800000020. That value joins the 0x20 bit seen after IDENT in min with the
            // pre-RPAR bit, so either may follow any IDENT.
            _ONE_in_one494 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_one496 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_one498 = new BitSet(new ulong[]{0x0000000800000020UL});
            // COM here holds 0x100, the same as the LPAR set, so an IDENT after a comma faces the
            // same set as the first IDENT.
            _COM_in_one501 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_one503 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_one507 = new BitSet(new ulong[]{0x0000000000000002UL});
            _ONEF_in_onef524 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_onef526 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_onef528 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_onef531 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_onef533 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_onef537 = new BitSet(new ulong[]{0x0000000000000002UL});
            _NONE_in_none554 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_none556 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_none558 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_none561 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_none563 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_none567 = new BitSet(new ulong[]{0x0000000000000002UL});
            _NONEF_in_nonef584 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_nonef586 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_nonef588 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_nonef591 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_nonef593 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_nonef597 = new BitSet(new ulong[]{0x0000000000000002UL});
            _ONLY_in_only614 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_only616 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_only618 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_only621 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_only623 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_only627 = new BitSet(new ulong[]{0x0000000000000002UL});
            _ONLYF_in_onlyf644 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_onlyf646 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_onlyf648 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_onlyf651 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_onlyf653 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_onlyf657 = new BitSet(new ulong[]{0x0000000000000002UL});
            // more, moref, moreeq and moreeqf differ from the one group. Their first IDENT holds
            // only 0x20 and their second only the pre-RPAR bit, so neither IDENT entry offers both
            // choices.
            _MORE_in_more674 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_more676 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_more678 = new BitSet(new ulong[]{0x0000000000000020UL});
            _COM_in_more680 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_more682 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_more684 = new BitSet(new ulong[]{0x0000000000000002UL});
            _MOREF_in_moref702 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_moref704 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_moref706 = new BitSet(new ulong[]{0x0000000000000020UL});
            _COM_in_moref708 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_moref710 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_moref712 = new BitSet(new ulong[]{0x0000000000000002UL});
            _MOREEQ_in_moreeq730 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_moreeq732 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_moreeq734 = new BitSet(new ulong[]{0x0000000000000020UL});
            _COM_in_moreeq736 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_moreeq738 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_moreeq740 = new BitSet(new ulong[]{0x0000000000000002UL});
            _MOREEQF_in_moreeqf758 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_moreeqf760 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_moreeqf762 = new BitSet(new ulong[]{0x0000000000000020UL});
            _COM_in_moreeqf764 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_moreeqf766 = new BitSet(new ulong[]{0x0000000800000000UL});
            _RPAR_in_moreeqf768 = new BitSet(new ulong[]{0x0000000000000002UL});
            // most through leasteqf return to the one pattern, with 0x800000020 after each IDENT
            // and 0x100 after COM.
            _MOST_in_most786 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_most788 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_most790 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_most793 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_most795 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_most799 = new BitSet(new ulong[]{0x0000000000000002UL});
            _MOSTF_in_mostf816 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_mostf818 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_mostf820 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_mostf823 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_mostf825 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_mostf829 = new BitSet(new ulong[]{0x0000000000000002UL});
            _MOSTEQ_in_mosteq846 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_mosteq848 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_mosteq850 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_mosteq853 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_mosteq855 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_mosteq859 = new BitSet(new ulong[]{0x0000000000000002UL});
            _MOSTEQF_in_mosteqf876 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_mosteqf878 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_mosteqf880 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_mosteqf883 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_mosteqf885 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_mosteqf889 = new BitSet(new ulong[]{0x0000000000000002UL});
            _LEAST_in_least906 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_least908 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_least910 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_least913 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_least915 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_least919 = new BitSet(new ulong[]{0x0000000000000002UL});
            _LEASTF_in_leastf936 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_leastf938 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_leastf940 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_leastf943 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_leastf945 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_leastf949 = new BitSet(new ulong[]{0x0000000000000002UL});
            _LEASTEQ_in_leasteq966 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_leasteq968 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_leasteq970 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_leasteq973 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_leasteq975 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_leasteq979 = new BitSet(new ulong[]{0x0000000000000002UL});
            // leasteqf closes the table; its six entries match the other members of that last
            // group value for value.
            _LEASTEQF_in_leasteqf995 = new BitSet(new ulong[]{0x0000000000004000UL});
            _LPAR_in_leasteqf997 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_leasteqf999 = new BitSet(new ulong[]{0x0000000800000020UL});
            _COM_in_leasteqf1002 = new BitSet(new ulong[]{0x0000000000000100UL});
            _IDENT_in_leasteqf1004 = new BitSet(new ulong[]{0x0000000800000020UL});
            _RPAR_in_leasteqf1008 = new BitSet(new ulong[]{0x0000000000000002UL});
        }
    }
}
}
