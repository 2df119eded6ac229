/*
 * Turns parenthesised filter calls into small syntax trees, one private rule method per call
 * keyword, all reading the parser's shared input token stream and writing through its shared tree
 * adaptor. Each rule records its first token, then matches the keyword, a left parenthesis, its
 * arguments and a right parenthesis, collecting each token in a rewrite stream. It then builds a
 * tree rooted at the keyword with the argument tokens as children in input order; parentheses and
 * commas are matched but left out of the tree. A rule takes no arguments and starts at whatever
 * position the input stream holds when it is called. On a recognition error it reports it, lets
 * the parser recover, and returns an error node covering the tokens it consumed.
 */
#pragma warning disable 168, 219
#pragma warning disable 162

using Antlr.Runtime.Tree;

namespace Aldetix.Hoi3.Art.Filters2 {
    using Antlr.Runtime;

    public partial class Filters2Parser : Parser
    {

 #pragma warning restore 168, 219
 #pragma warning restore 162

    [GrammarRule("form")]
    private AstParserRuleReturnScope<object, IToken> form()
    {
        // Parses "form(F)" where F is one formation short name. The result is a tree rooted at the
        // FORM token with the FORMATION token as its only child.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // Start is the first unconsumed token, read before any Match, so both the finished tree
        // and an error node are bounded from this token.
        retval.Start = input.LT(1);

        object root_0 = null;
        IToken FORM1 = null;
        IToken LPAR2 = null;
        IToken FORMATION3 = null;
        IToken RPAR4 = null;

        // Every matched token goes into its stream, but the tree step below reads only the FORM
        // and FORMATION streams, so LPAR and RPAR never reach the tree.
        RewriteRuleTokenStream stream_FORM = new RewriteRuleTokenStream(adaptor, "token FORM");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor, "token LPAR");
        RewriteRuleTokenStream stream_FORMATION = new RewriteRuleTokenStream(adaptor, "token FORMATION");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor, "token RPAR");

        try
        {
            // Match compares the next token's type with the expected one and consumes it; when it
            // cannot accept the token it raises a RecognitionException, which the catch at the end
            // of the method handles. The Follow set passed in is used for that recovery.
            FORM1 = (IToken)Match(input, FORM, Follow._FORM_in_form247);
            stream_FORM.Add(FORM1);
            LPAR2 = (IToken)Match(input, LPAR, Follow._LPAR_in_form249);
            stream_LPAR.Add(LPAR2);
            // Only a FORMATION token fits here, so a plain name such as "form(division)" fails.
            FORMATION3 = (IToken)Match(input, FORMATION, Follow._FORMATION_in_form251);
            stream_FORMATION.Add(FORMATION3);
            RPAR4 = (IToken)Match(input, RPAR, Follow._RPAR_in_form253);
            stream_RPAR.Add(RPAR4);

            // root_0 is an empty nil list; FORM becomes the root of a second nil node, FORMATION
            // is added as its only child, and that subtree becomes the single entry of the list.
            root_0 = adaptor.Nil();
            object root_1 = adaptor.Nil();
            root_1 = adaptor.BecomeRoot(stream_FORM.NextNode(), root_1);
            adaptor.AddChild(root_1, stream_FORMATION.NextNode());
            adaptor.AddChild(root_0, root_1);

            retval.Tree = root_0;
            // Stop is the last consumed token, LT(-1), which on success is the closing RPAR.
            retval.Stop = input.LT(-1);
            // RulePostProcessing unwraps a nil list that holds a single child, so the returned
            // Tree is the FORM node itself rather than a nil wrapper; SetTokenBoundaries then
            // records the Start and Stop span on that node.
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            // ReportError records the failure, Recover moves the input on so the caller can
            // continue, and the rule still returns a Tree: an error node spanning from Start to
            // the last token consumed before the failure.
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    [GrammarRule("size")]
    private AstParserRuleReturnScope<object, IToken> size()
    {
        // Parses "size(N)" or "size(M, N)". The result is a tree rooted at the SIZE token whose
        // children are the one or two INT tokens in input order.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;
        IToken SIZE1 = null;
        IToken LPAR2 = null;
        IToken INT3 = null;
        IToken COM4 = null;
        IToken INT5 = null;
        IToken RPAR6 = null;

        // Only the SIZE and INT streams are read when the tree is built; the LPAR, COM and RPAR
        // streams just hold the matched tokens.
        RewriteRuleTokenStream stream_SIZE = new RewriteRuleTokenStream(adaptor, "token SIZE");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor, "token LPAR");
        RewriteRuleTokenStream stream_INT = new RewriteRuleTokenStream(adaptor, "token INT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor, "token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor, "token RPAR");

        try
        {
            // Both forms begin with SIZE, LPAR and an INT, so the fourth token decides: RPAR picks
            // the one-number form and COM the two-number form (decision number 6).
            int alt6 = 0;
            if (input.LA(1) == SIZE && input.LA(2) == LPAR && input.LA(3) == INT)
            {
                if (input.LA(4) == RPAR)
                    alt6 = 1;
                else if (input.LA(4) == COM)
                    alt6 = 2;
            }
            // Any other shape leaves alt6 at 0: size(3 4) has INT as its fourth token and size()
            // has RPAR as its third, so both end up in the catch as an error node through this
            // NoViableAltException.
            if (alt6 == 0)
                throw new NoViableAltException("", 6, 0, input, 1);

            if (alt6 == 1)
            {
                // The lookahead already confirmed all four tokens of this form, so this branch
                // consumes exactly SIZE, LPAR, INT and RPAR.
                SIZE1 = (IToken)Match(input, SIZE, Follow._SIZE_in_size269);
                stream_SIZE.Add(SIZE1);
                LPAR2 = (IToken)Match(input, LPAR, Follow._LPAR_in_size271);
                stream_LPAR.Add(LPAR2);
                INT3 = (IToken)Match(input, INT, Follow._INT_in_size273);
                stream_INT.Add(INT3);
                RPAR6 = (IToken)Match(input, RPAR, Follow._RPAR_in_size275);
                stream_RPAR.Add(RPAR6);
            }
            else
            {
                // Only the first four tokens were checked before choosing this branch, so the
                // second INT and the RPAR can still mismatch here; size(2, x) fails at the second
                // INT Match.
                SIZE1 = (IToken)Match(input, SIZE, Follow._SIZE_in_size290);
                stream_SIZE.Add(SIZE1);
                LPAR2 = (IToken)Match(input, LPAR, Follow._LPAR_in_size292);
                stream_LPAR.Add(LPAR2);
                INT3 = (IToken)Match(input, INT, Follow._INT_in_size294);
                stream_INT.Add(INT3);
                COM4 = (IToken)Match(input, COM, Follow._COM_in_size296);
                stream_COM.Add(COM4);
                INT5 = (IToken)Match(input, INT, Follow._INT_in_size298);
                stream_INT.Add(INT5);
                RPAR6 = (IToken)Match(input, RPAR, Follow._RPAR_in_size300);
                stream_RPAR.Add(RPAR6);
            }

            root_0 = adaptor.Nil();
            object root_1 = adaptor.Nil();
            root_1 = adaptor.BecomeRoot(stream_SIZE.NextNode(), root_1);
            // One INT child for "size(n)", two for "size(m, n)", the first number first.
            adaptor.AddChild(root_1, stream_INT.NextNode());
            // The second INT child is added only in the two-number form. Example: size(2, 5) gives
            // SIZE with children 2 then 5, while size(4) gives SIZE with the single child 4.
            if (alt6 == 2)
                adaptor.AddChild(root_1, stream_INT.NextNode());
            adaptor.AddChild(root_0, root_1);

            retval.Tree = root_0;
            // On success Stop is the RPAR, so the token span covers the whole call from SIZE to
            // the closing parenthesis.
            retval.Stop = input.LT(-1);
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    [GrammarRule("sizef")]
    private AstParserRuleReturnScope<object, IToken> sizef()
    {
        // Parses "sizef(N)" or "sizef(M, N)" with the same shape and tree layout as size, but the
        // tree is rooted at the SIZEF token.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;
        IToken SIZEF1 = null;
        IToken LPAR2 = null;
        IToken INT3 = null;
        IToken COM4 = null;
        IToken INT5 = null;
        IToken RPAR6 = null;

        // As in size, the tree uses only the SIZEF and INT streams; the other three streams just
        // record what was matched.
        RewriteRuleTokenStream stream_SIZEF = new RewriteRuleTokenStream(adaptor, "token SIZEF");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor, "token LPAR");
        RewriteRuleTokenStream stream_INT = new RewriteRuleTokenStream(adaptor, "token INT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor, "token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor, "token RPAR");

        try
        {
            // As in size, the fourth token picks the form (decision number 7).
            int alt7 = 0;
            if (input.LA(1) == SIZEF && input.LA(2) == LPAR && input.LA(3) == INT)
            {
                if (input.LA(4) == RPAR)
                    alt7 = 1;
                else if (input.LA(4) == COM)
                    alt7 = 2;
            }
            // sizef(x) has IDENT as its third token and sizef(1 2) has INT as its fourth, so both
            // leave alt7 at 0 and reach the catch through this exception carrying decision 7.
            if (alt7 == 0)
                throw new NoViableAltException("", 7, 0, input, 1);

            if (alt7 == 1)
            {
                SIZEF1 = (IToken)Match(input, SIZEF, Follow._SIZEF_in_sizef318);
                stream_SIZEF.Add(SIZEF1);
                LPAR2 = (IToken)Match(input, LPAR, Follow._LPAR_in_sizef320);
                stream_LPAR.Add(LPAR2);
                INT3 = (IToken)Match(input, INT, Follow._INT_in_sizef322);
                stream_INT.Add(INT3);
                RPAR6 = (IToken)Match(input, RPAR, Follow._RPAR_in_sizef324);
                stream_RPAR.Add(RPAR6);
            }
            else
            {
                // The lookahead stopped at the comma, so the second INT and the RPAR are checked
                // only by these Match calls; a mismatch there surfaces from Match, not from the
                // alternative choice.
                SIZEF1 = (IToken)Match(input, SIZEF, Follow._SIZEF_in_sizef338);
                stream_SIZEF.Add(SIZEF1);
                LPAR2 = (IToken)Match(input, LPAR, Follow._LPAR_in_sizef340);
                stream_LPAR.Add(LPAR2);
                INT3 = (IToken)Match(input, INT, Follow._INT_in_sizef342);
                stream_INT.Add(INT3);
                COM4 = (IToken)Match(input, COM, Follow._COM_in_sizef344);
                stream_COM.Add(COM4);
                INT5 = (IToken)Match(input, INT, Follow._INT_in_sizef346);
                stream_INT.Add(INT5);
                RPAR6 = (IToken)Match(input, RPAR, Follow._RPAR_in_sizef348);
                stream_RPAR.Add(RPAR6);
            }

            root_0 = adaptor.Nil();
            object root_1 = adaptor.Nil();
            root_1 = adaptor.BecomeRoot(stream_SIZEF.NextNode(), root_1);
            adaptor.AddChild(root_1, stream_INT.NextNode());
            // Example: sizef(1, 3) takes this branch with alt7 equal to 2 and gives SIZEF with
            // children 1 and 3; sizef(1) skips it and gives SIZEF with the single child 1.
            if (alt7 == 2)
                adaptor.AddChild(root_1, stream_INT.NextNode());
            adaptor.AddChild(root_0, root_1);

            retval.Tree = root_0;
            retval.Stop = input.LT(-1);
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            // The error path is the same as in every other rule here: report, recover, and return
            // an error node from Start to the last consumed token.
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    [GrammarRule("min")]
    private AstParserRuleReturnScope<object, IToken> min()
    {
        // Parses "min(name, ..., N)" with the same shape and tree layout as max, but the tree is
        // rooted at the MIN token.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;
        IToken MIN1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken INT5 = null;
        IToken RPAR6 = null;

        RewriteRuleTokenStream stream_MIN = new RewriteRuleTokenStream(adaptor, "token MIN");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor, "token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor, "token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor, "token COM");
        RewriteRuleTokenStream stream_INT = new RewriteRuleTokenStream(adaptor, "token INT");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor, "token RPAR");

        try
        {
            MIN1 = (IToken)Match(input, MIN, Follow._MIN_in_min366);
            stream_MIN.Add(MIN1);
            LPAR2 = (IToken)Match(input, LPAR, Follow._LPAR_in_min368);
            stream_LPAR.Add(LPAR2);

            // count is the number of name-and-comma pairs taken so far; it only decides whether
            // leaving the loop is allowed once the next token is not an IDENT.
            int count = 0;
            while (true)
            {
                // Each pass takes one IDENT and then requires a comma straight after it, so the
                // name list always ends with a comma before the number. Example: min(a, b, 4)
                // takes a on the first pass and b on the second, then sees INT with count 2 and
                // breaks.
                if (input.LA(1) == IDENT)
                {
                    IDENT3 = (IToken)Match(input, IDENT, Follow._IDENT_in_min371);
                    stream_IDENT.Add(IDENT3);
                    COM4 = (IToken)Match(input, COM, Follow._COM_in_min373);
                    stream_COM.Add(COM4);
                }
                else
                {
                    // Same rule as in max: at least one name-and-comma pair is needed before the
                    // INT, so "min(a)" fails at the missing comma and "min(2)" here with decision
                    // number 8.
                    if (count >= 1)
                        break;
                    throw new EarlyExitException(8, input);
                }
                count++;
            }

            // After the loop the next token is not an IDENT and must be the INT limit, so min(a, )
            // passes the loop with count 1 and then fails here at the RPAR.
            INT5 = (IToken)Match(input, INT, Follow._INT_in_min377);
            stream_INT.Add(INT5);
            RPAR6 = (IToken)Match(input, RPAR, Follow._RPAR_in_min379);
            stream_RPAR.Add(RPAR6);

            root_0 = adaptor.Nil();
            object root_1 = adaptor.Nil();
            root_1 = adaptor.BecomeRoot(stream_MIN.NextNode(), root_1);
            // The rewrite needs at least one name; the loop above cannot exit with count 0 without
            // throwing, so at least one IDENT was added before this point.
            if (!stream_IDENT.HasNext)
                throw new RewriteEarlyExitException();
            // Names are copied in input order, so min(a, b, 4) gives MIN with children a, b and
            // then 4.
            while (stream_IDENT.HasNext)
                adaptor.AddChild(root_1, stream_IDENT.NextNode());
            // Reset rewinds the IDENT stream's read cursor once all of its names have been copied
            // into the tree.
            stream_IDENT.Reset();
            // As in max, the limit is the last child of the MIN node and every child before it is
            // a name.
            adaptor.AddChild(root_1, stream_INT.NextNode());
            adaptor.AddChild(root_0, root_1);

            retval.Tree = root_0;
            retval.Stop = input.LT(-1);
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            // The catch receives both Match failures and the EarlyExitException thrown for an
            // empty name list, since that exception is a kind of RecognitionException.
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    [GrammarRule("minf")]
    private AstParserRuleReturnScope<object, IToken> minf()
    {
        // Parses "minf(name, ..., N)" with the same shape and tree layout as max, but the tree is
        // rooted at the MINF token.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;
        IToken MINF1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken INT5 = null;
        IToken RPAR6 = null;

        RewriteRuleTokenStream stream_MINF = new RewriteRuleTokenStream(adaptor, "token MINF");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor, "token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor, "token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor, "token COM");
        RewriteRuleTokenStream stream_INT = new RewriteRuleTokenStream(adaptor, "token INT");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor, "token RPAR");

        try
        {
            MINF1 = (IToken)Match(input, MINF, Follow._MINF_in_minf398);
            stream_MINF.Add(MINF1);
            LPAR2 = (IToken)Match(input, LPAR, Follow._LPAR_in_minf400);
            stream_LPAR.Add(LPAR2);

            // Same loop as in min: each pass needs an IDENT followed by a COM, and the loop ends
            // at the first token that is not an IDENT.
            int count = 0;
            while (true)
            {
                if (input.LA(1) == IDENT)
                {
                    IDENT3 = (IToken)Match(input, IDENT, Follow._IDENT_in_minf403);
                    stream_IDENT.Add(IDENT3);
                    COM4 = (IToken)Match(input, COM, Follow._COM_in_minf405);
                    stream_COM.Add(COM4);
                }
                else
                {
                    // A list with no names fails here with decision number 9.
                    if (count >= 1)
                        break;
                    throw new EarlyExitException(9, input);
                }
                count++;
            }

            // The limit comes straight after the last comma; minf(a, b) fails at the comma Match
            // after b, because RPAR comes there instead.
            INT5 = (IToken)Match(input, INT, Follow._INT_in_minf409);
            stream_INT.Add(INT5);
            RPAR6 = (IToken)Match(input, RPAR, Follow._RPAR_in_minf411);
            stream_RPAR.Add(RPAR6);

            root_0 = adaptor.Nil();
            object root_1 = adaptor.Nil();
            root_1 = adaptor.BecomeRoot(stream_MINF.NextNode(), root_1);
            // The IDENT stream cannot be empty here, because the loop above throws before allowing
            // zero names.
            if (!stream_IDENT.HasNext)
                throw new RewriteEarlyExitException();
            while (stream_IDENT.HasNext)
                adaptor.AddChild(root_1, stream_IDENT.NextNode());
            stream_IDENT.Reset();
            // Example: minf(a, 3) gives MINF with children a and 3, the number always coming last.
            adaptor.AddChild(root_1, stream_INT.NextNode());
            adaptor.AddChild(root_0, root_1);

            retval.Tree = root_0;
            retval.Stop = input.LT(-1);
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            // On failure the error node again spans from the MINF token to the last token consumed
            // before the error.
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Parses max(name, ..., N): one or more names, each followed by a comma, then a single INT and
    /// a closing parenthesis. The tree is rooted at the MAX token, with every name in input order
    /// and the INT as the final child.
    /// </summary>
    [GrammarRule("max")]
    private AstParserRuleReturnScope<object, IToken> max()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;
        IToken MAX1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken INT5 = null;
        IToken RPAR6 = null;

        RewriteRuleTokenStream stream_MAX = new RewriteRuleTokenStream(adaptor, "token MAX");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor, "token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor, "token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor, "token COM");
        RewriteRuleTokenStream stream_INT = new RewriteRuleTokenStream(adaptor, "token INT");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor, "token RPAR");

        try
        {
            MAX1 = (IToken)Match(input, MAX, Follow._MAX_in_max430);
            stream_MAX.Add(MAX1);
            LPAR2 = (IToken)Match(input, LPAR, Follow._LPAR_in_max432);
            stream_LPAR.Add(LPAR2);

            // count tracks how many name-and-comma pairs the loop has taken; it matters only when
            // the next token is not an IDENT.
            int count = 0;
            while (true)
            {
                if (input.LA(1) == IDENT)
                {
                    IDENT3 = (IToken)Match(input, IDENT, Follow._IDENT_in_max435);
                    stream_IDENT.Add(IDENT3);
                    COM4 = (IToken)Match(input, COM, Follow._COM_in_max437);
                    stream_COM.Add(COM4);
                }
                else
                {
                    // The loop may end only after at least one pair, so max(3) throws
                    // EarlyExitException with decision 10, while max(a) fails earlier, at the
                    // comma Match after a.
                    if (count >= 1)
                        break;
                    throw new EarlyExitException(10, input);
                }
                count++;
            }

            // Example: max(a, b, 2) takes a and b on two passes, LA(1) is then INT, the loop
            // breaks with count 2, and INT 2 and RPAR are matched here.
            INT5 = (IToken)Match(input, INT, Follow._INT_in_max441);
            stream_INT.Add(INT5);
            RPAR6 = (IToken)Match(input, RPAR, Follow._RPAR_in_max443);
            stream_RPAR.Add(RPAR6);

            root_0 = adaptor.Nil();
            object root_1 = adaptor.Nil();
            root_1 = adaptor.BecomeRoot(stream_MAX.NextNode(), root_1);
            // At least one name is always present here, because the loop throws before it can
            // finish with none.
            if (!stream_IDENT.HasNext)
                throw new RewriteEarlyExitException();
            while (stream_IDENT.HasNext)
                adaptor.AddChild(root_1, stream_IDENT.NextNode());
            stream_IDENT.Reset();
            // The INT is added after all the names, so its position as the last child is the only
            // thing in the tree that separates the limit from the names.
            adaptor.AddChild(root_1, stream_INT.NextNode());
            adaptor.AddChild(root_0, root_1);

            retval.Tree = root_0;
            retval.Stop = input.LT(-1);
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Same syntax and tree layout as max, rooted at the MAXF token; an empty name list throws
    /// EarlyExitException with decision 11.
    /// </summary>
    [GrammarRule("maxf")]
    private AstParserRuleReturnScope<object, IToken> maxf()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;
        IToken MAXF1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken INT5 = null;
        IToken RPAR6 = null;

        RewriteRuleTokenStream stream_MAXF = new RewriteRuleTokenStream(adaptor, "token MAXF");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor, "token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor, "token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor, "token COM");
        RewriteRuleTokenStream stream_INT = new RewriteRuleTokenStream(adaptor, "token INT");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor, "token RPAR");

        try
        {
            MAXF1 = (IToken)Match(input, MAXF, Follow._MAXF_in_maxf462);
            stream_MAXF.Add(MAXF1);
            LPAR2 = (IToken)Match(input, LPAR, Follow._LPAR_in_maxf464);
            stream_LPAR.Add(LPAR2);

            int count = 0;
            // Each pass matches an IDENT followed by a COM, so maxf(a b, 2) fails at the comma
            // Match when b comes there instead.
            while (true)
            {
                if (input.LA(1) == IDENT)
                {
                    IDENT3 = (IToken)Match(input, IDENT, Follow._IDENT_in_maxf467);
                    stream_IDENT.Add(IDENT3);
                    COM4 = (IToken)Match(input, COM, Follow._COM_in_maxf469);
                    stream_COM.Add(COM4);
                }
                else
                {
                    if (count >= 1)
                        break;
                    throw new EarlyExitException(11, input);
                }
                count++;
            }

            // Only one INT is read after the list; maxf(a, 1, 2) fails at the RPAR Match because
            // the comma follows the first number.
            INT5 = (IToken)Match(input, INT, Follow._INT_in_maxf473);
            stream_INT.Add(INT5);
            RPAR6 = (IToken)Match(input, RPAR, Follow._RPAR_in_maxf475);
            stream_RPAR.Add(RPAR6);

            root_0 = adaptor.Nil();
            object root_1 = adaptor.Nil();
            root_1 = adaptor.BecomeRoot(stream_MAXF.NextNode(), root_1);
            if (!stream_IDENT.HasNext)
                throw new RewriteEarlyExitException();
            while (stream_IDENT.HasNext)
                adaptor.AddChild(root_1, stream_IDENT.NextNode());
            stream_IDENT.Reset();
            // Example: maxf(x, y, 5) gives MAXF with children x, y and 5, in that order.
            adaptor.AddChild(root_1, stream_INT.NextNode());
            adaptor.AddChild(root_0, root_1);

            retval.Tree = root_0;
            retval.Stop = input.LT(-1);
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            // Recovery here is the same as in the other rules: the error is reported and an error
            // node spanning the consumed tokens is returned.
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Parses one(name, name, ...): one or more IDENT tokens separated by commas, with no comma
    /// after the last one and no number. The tree is rooted at the ONE token, with every name as a
    /// child in input order.
    /// </summary>
    [GrammarRule("one")]
    private AstParserRuleReturnScope<object, IToken> one()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;
        IToken ONE1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken IDENT5 = null;
        IToken RPAR6 = null;

        RewriteRuleTokenStream stream_ONE = new RewriteRuleTokenStream(adaptor, "token ONE");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor, "token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor, "token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor, "token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor, "token RPAR");

        try
        {
            ONE1 = (IToken)Match(input, ONE, Follow._ONE_in_one494);
            stream_ONE.Add(ONE1);
            LPAR2 = (IToken)Match(input, LPAR, Follow._LPAR_in_one496);
            stream_LPAR.Add(LPAR2);
            // The first name is matched outside the loop, so one() fails here when the RPAR comes
            // instead.
            IDENT3 = (IToken)Match(input, IDENT, Follow._IDENT_in_one498);
            stream_IDENT.Add(IDENT3);

            // Each COM must be followed by another IDENT: one(a,) fails at that IDENT Match, and
            // one(a b) leaves the loop and then fails at the RPAR Match.
            while (input.LA(1) == COM)
            {
                COM4 = (IToken)Match(input, COM, Follow._COM_in_one501);
                stream_COM.Add(COM4);
                IDENT5 = (IToken)Match(input, IDENT, Follow._IDENT_in_one503);
                stream_IDENT.Add(IDENT5);
            }

            RPAR6 = (IToken)Match(input, RPAR, Follow._RPAR_in_one507);
            stream_RPAR.Add(RPAR6);

            root_0 = adaptor.Nil();
            object root_1 = adaptor.Nil();
            root_1 = adaptor.BecomeRoot(stream_ONE.NextNode(), root_1);
            // The first IDENT Match puts one name into the stream before this point, so the
            // rewrite has at least one name to place.
            if (!stream_IDENT.HasNext)
                throw new RewriteEarlyExitException();
            // Example: one(a, b, c) gives ONE with children a, b and c; unlike the min and max
            // rules, no number follows the names.
            while (stream_IDENT.HasNext)
                adaptor.AddChild(root_1, stream_IDENT.NextNode());
            stream_IDENT.Reset();
            adaptor.AddChild(root_0, root_1);

            retval.Tree = root_0;
            retval.Stop = input.LT(-1);
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Same list syntax and tree layout as one, rooted at the ONEF token: at least one name, commas
    /// only between names.
    /// </summary>
    [GrammarRule("onef")]
    private AstParserRuleReturnScope<object, IToken> onef()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;
        IToken ONEF1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken IDENT5 = null;
        IToken RPAR6 = null;

        RewriteRuleTokenStream stream_ONEF = new RewriteRuleTokenStream(adaptor, "token ONEF");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor, "token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor, "token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor, "token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor, "token RPAR");

        try
        {
            ONEF1 = (IToken)Match(input, ONEF, Follow._ONEF_in_onef524);
            stream_ONEF.Add(ONEF1);
            LPAR2 = (IToken)Match(input, LPAR, Follow._LPAR_in_onef526);
            stream_LPAR.Add(LPAR2);
            // A list has to start with a name, so onef() fails here and onef(, a) fails at the
            // same Match.
            IDENT3 = (IToken)Match(input, IDENT, Follow._IDENT_in_onef528);
            stream_IDENT.Add(IDENT3);

            // The loop keeps going while a comma follows, taking one name per comma; onef(a, b)
            // runs it once.
            while (input.LA(1) == COM)
            {
                COM4 = (IToken)Match(input, COM, Follow._COM_in_onef531);
                stream_COM.Add(COM4);
                IDENT5 = (IToken)Match(input, IDENT, Follow._IDENT_in_onef533);
                stream_IDENT.Add(IDENT5);
            }

            RPAR6 = (IToken)Match(input, RPAR, Follow._RPAR_in_onef537);
            stream_RPAR.Add(RPAR6);

            root_0 = adaptor.Nil();
            object root_1 = adaptor.Nil();
            root_1 = adaptor.BecomeRoot(stream_ONEF.NextNode(), root_1);
            // The stream holds every name in input order, the first one matched before the loop
            // and the rest inside it.
            if (!stream_IDENT.HasNext)
                throw new RewriteEarlyExitException();
            while (stream_IDENT.HasNext)
                adaptor.AddChild(root_1, stream_IDENT.NextNode());
            // Example: onef(p, q) gives ONEF with children p and q.
            stream_IDENT.Reset();
            adaptor.AddChild(root_0, root_1);

            retval.Tree = root_0;
            retval.Stop = input.LT(-1);
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Same list syntax and tree layout as one, rooted at the NONE token; only names are accepted,
    /// so none(3) fails at the first IDENT Match.
    /// </summary>
    [GrammarRule("none")]
    private AstParserRuleReturnScope<object, IToken> none()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;
        IToken NONE1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken IDENT5 = null;
        IToken RPAR6 = null;

        RewriteRuleTokenStream stream_NONE = new RewriteRuleTokenStream(adaptor, "token NONE");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor, "token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor, "token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor, "token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor, "token RPAR");

        try
        {
            NONE1 = (IToken)Match(input, NONE, Follow._NONE_in_none554);
            stream_NONE.Add(NONE1);
            LPAR2 = (IToken)Match(input, LPAR, Follow._LPAR_in_none556);
            stream_LPAR.Add(LPAR2);
            IDENT3 = (IToken)Match(input, IDENT, Follow._IDENT_in_none558);
            stream_IDENT.Add(IDENT3);

            // A trailing comma is rejected: none(a, ) fails at the IDENT Match inside this loop
            // because RPAR comes where a name is needed.
            while (input.LA(1) == COM)
            {
                COM4 = (IToken)Match(input, COM, Follow._COM_in_none561);
                stream_COM.Add(COM4);
                IDENT5 = (IToken)Match(input, IDENT, Follow._IDENT_in_none563);
                stream_IDENT.Add(IDENT5);
            }

            RPAR6 = (IToken)Match(input, RPAR, Follow._RPAR_in_none567);
            stream_RPAR.Add(RPAR6);

            root_0 = adaptor.Nil();
            object root_1 = adaptor.Nil();
            // Example: none(a, b) gives NONE with children a and b, with the parentheses and comma
            // dropped from the tree.
            root_1 = adaptor.BecomeRoot(stream_NONE.NextNode(), root_1);
            if (!stream_IDENT.HasNext)
                throw new RewriteEarlyExitException();
            while (stream_IDENT.HasNext)
                adaptor.AddChild(root_1, stream_IDENT.NextNode());
            stream_IDENT.Reset();
            adaptor.AddChild(root_0, root_1);

            retval.Tree = root_0;
            retval.Stop = input.LT(-1);
            retval.Tree = adaptor.RulePostProcessing(root_0);
            adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);
        }
        catch (RecognitionException re)
        {
            // As in every rule here, a failure still yields a Tree: an error node from the NONE
            // token to the last token consumed.
            ReportError(re);
            Recover(input, re);
            retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);
        }
        return retval;
    }

}
}
