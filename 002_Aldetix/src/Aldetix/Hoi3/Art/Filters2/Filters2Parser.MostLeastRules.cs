/*
 * Extends a parser built on the ANTLR 3 runtime, covering the eight comparison rules from most
 * through leasteqf and collecting recognition errors as text. Each rule method matches a keyword
 * token, a parenthesised comma-separated list of one or more IDENT tokens, and builds a tree
 * rooted at the keyword with the identifiers as its children in source order. Parentheses and
 * commas are matched but left out of the tree. When matching fails, the rule catches the
 * RecognitionException, reports it through the ReportError override so the message lands in the
 * shared errors list, resynchronises the input, and returns an error node instead of throwing. The
 * Follow table holds the token sets each Match call receives for that resynchronisation.
 */
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace Aldetix.Hoi3.Art.Filters2 {
public partial class Filters2Parser : Parser {

    /// <summary>
    /// Returns the parser's errors field itself, not a copy, so the caller sees messages added by
    /// later parsing, and changes made to the list by the caller show up in it too.
    /// </summary>
    public List<string> getErrors() {
    	return errors;
    }

    /// <summary>
    /// Runs the runtime's normal error reporting first, then also records the error as one string,
    /// so a caller can read every problem after the parse through getErrors instead of only from
    /// the runtime's output.
    /// </summary>
    public override void ReportError(RecognitionException e) {
    	base.ReportError(e);

    	errors.Add(GetErrorHeader(e) + ": " +
                           this.GetErrorMessage(e, tokenNames));
    }

    /// <summary>
    /// Same shape as leastf below, but rooted at MOST. For example, "most(x, y)" becomes
    /// ^(MOST x y).
    /// </summary>
    [GrammarRule("most")]
    private AstParserRuleReturnScope<object, IToken> most() {
        // One return scope per call; it carries the first and last tokens and the finished tree
        // back to whichever rule called this one.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // Records the first token before anything is consumed; the token boundaries and the error
        // node at the end both use it as their start.
        retval.Start = input.LT(1);


        // Starts null and is replaced by a nil list node only once the whole input has matched, so
        // a failure never leaves a partly built tree in the result.
        object root_0 = null;

        IToken MOST1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken IDENT5 = null;
        IToken RPAR6 = null;

        // Each matched token is pushed onto its own stream so the rewrite can make nodes from it
        // afterwards; only the MOST and IDENT streams are read when the tree is built.
        RewriteRuleTokenStream stream_MOST = new RewriteRuleTokenStream(adaptor,"token MOST");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");
        try
    	{
            // MOST^ LPAR ! IDENT ( COM ! IDENT )* RPAR !
            {
            	// Match consumes the token if its type fits; otherwise it either repairs the input
            	// in place or throws a RecognitionException, which sends control to the catch
            	// block.
            	MOST1=(IToken)Match(input,MOST,Follow._MOST_in_most786); 
            	stream_MOST.Add(MOST1);


            	LPAR2=(IToken)Match(input,LPAR,Follow._LPAR_in_most788); 
            	stream_LPAR.Add(LPAR2);

            	// The first identifier is required, so an empty list such as "most()" fails here
            	// on the RPAR token.
            	IDENT3=(IToken)Match(input,IDENT,Follow._IDENT_in_most790); 
            	stream_IDENT.Add(IDENT3);

            	// ( COM ! IDENT )*
            	do 
            	{
            	    // Alternative 2 means leave the loop and is the default; it changes to 1 only
            	    // when the next token is a comma.
            	    int alt58 = 2;
            	    int LA58_0 = input.LA(1);

            	    // One token of lookahead settles the choice. For "most(x, y, z)" the check
            	    // sees COM twice and loops twice, then sees RPAR and stops, leaving x, y and z
            	    // in stream_IDENT.
            	    if ( (LA58_0 == COM) )
            	    {
            	        alt58 = 1;
            	    }

            	    // Any token other than a comma ends the list, even one that cannot legally
            	    // follow it; that case is left to the RPAR match below.
            	    if (alt58 != 1)
            	    {
            	        break;
            	    }

            	    // COM ! IDENT
            	    COM4=(IToken)Match(input,COM,Follow._COM_in_most793); 
            	    stream_COM.Add(COM4);

            	    // A comma commits the parser to another identifier, so a trailing comma as in
            	    // "most(x,)" fails here on the RPAR token.
            	    IDENT5=(IToken)Match(input,IDENT,Follow._IDENT_in_most795); 
            	    stream_IDENT.Add(IDENT5);
            	} while (true);

            	// For "most(x y)" the loop stops at y because it is not a comma, and this match
            	// then fails with y as the unexpected token.
            	RPAR6=(IToken)Match(input,RPAR,Follow._RPAR_in_most799); 
            	stream_RPAR.Add(RPAR6);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	// A nil node acts as a plain list holder with no token of its own; the rule's
            	// finished tree is collected under it.
            	root_0 = adaptor.Nil();
            	// -> ^( MOST ( IDENT )+ )
            	{
            	    {
            	    object root_1 = adaptor.Nil();
            	    // BecomeRoot takes a fresh node for the MOST token and makes it the root over
            	    // the empty nil list, so everything added to root_1 from here on is a child of
            	    // MOST.
            	    root_1 = adaptor.BecomeRoot(stream_MOST.NextNode(), root_1);

            	    // The rewrite asks for one or more identifiers. The first IDENT is added
            	    // before the loop, so on the normal path the stream is never empty and this
            	    // check only guards against that case.
            	    if ( !(stream_IDENT.HasNext) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    // Children are added in the order the identifiers were matched; "most(a, b)"
            	    // yields the children a then b.
            	    while ( stream_IDENT.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_IDENT.NextNode());

            	    }
            	    // Moves the stream's read position back to its first element.
            	    stream_IDENT.Reset();

            	    // The finished subtree becomes the single child of the nil list.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	// LT(-1) is the last token consumed, which on success is the closing parenthesis.
            	retval.Tree = root_0;retval.Stop = input.LT(-1);

            		// With a nil root holding exactly one child, post-processing hands back that
            		// child, so the caller gets ^(MOST ...) and not a nil wrapper.
            		retval.Tree = adaptor.RulePostProcessing(root_0);
            		// Stores the token index range from the keyword through the closing
            		// parenthesis on the tree, so later stages can map a node back to its source
            		// text.
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }

        }
        catch (RecognitionException re) 
    	{
            // Goes through the override above, so the message is also added to the errors list.
            ReportError(re);
            // Recover throws tokens away until it reaches one the surrounding rules can continue
            // from, so one bad filter does not stop the whole parse.
            Recover(input,re);
    	// The error node spans from the rule's first token to the last one consumed during
    	// recovery; returning it in place of a tree lets the caller keep building around the
    	// failure.
    	retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Same shape as leastf below, but rooted at MOSTF. For example, "mostf(x, y)" becomes
    /// ^(MOSTF x y).
    /// </summary>
    [GrammarRule("mostf")]
    private AstParserRuleReturnScope<object, IToken> mostf() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // As in most, this token anchors both the token boundaries and any error node.
        retval.Start = input.LT(1);


        object root_0 = null;

        IToken MOSTF1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken IDENT5 = null;
        IToken RPAR6 = null;

        RewriteRuleTokenStream stream_MOSTF = new RewriteRuleTokenStream(adaptor,"token MOSTF");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");
        try
    	{
            // MOSTF^ LPAR ! IDENT ( COM ! IDENT )* RPAR !
            {
            	// The keyword sits at the root of the tree, and a mismatch here means the caller
            	// chose this rule while the next token is something else.
            	MOSTF1=(IToken)Match(input,MOSTF,Follow._MOSTF_in_mostf816); 
            	stream_MOSTF.Add(MOSTF1);


            	LPAR2=(IToken)Match(input,LPAR,Follow._LPAR_in_mostf818); 
            	stream_LPAR.Add(LPAR2);

            	IDENT3=(IToken)Match(input,IDENT,Follow._IDENT_in_mostf820); 
            	stream_IDENT.Add(IDENT3);

            	// ( COM ! IDENT )*
            	do 
            	{
            	    // Same loop as in most: 2 exits unless a comma comes next. For "mostf(a)" the
            	    // first check sees RPAR, so the body never runs and one identifier is kept.
            	    int alt59 = 2;
            	    int LA59_0 = input.LA(1);

            	    if ( (LA59_0 == COM) )
            	    {
            	        alt59 = 1;
            	    }

            	    if (alt59 != 1)
            	    {
            	        break;
            	    }

            	    // COM ! IDENT
            	    COM4=(IToken)Match(input,COM,Follow._COM_in_mostf823); 
            	    stream_COM.Add(COM4);

            	    IDENT5=(IToken)Match(input,IDENT,Follow._IDENT_in_mostf825); 
            	    stream_IDENT.Add(IDENT5);
            	} while (true);

            	// The list must be closed here; any token left after the last identifier that is
            	// not a comma fails at this point.
            	RPAR6=(IToken)Match(input,RPAR,Follow._RPAR_in_mostf829); 
            	stream_RPAR.Add(RPAR6);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// -> ^( MOSTF ( IDENT )+ )
            	{
            	    {
            	    object root_1 = adaptor.Nil();
            	    // MOSTF becomes the root, so each identifier added below is a direct child of
            	    // it.
            	    root_1 = adaptor.BecomeRoot(stream_MOSTF.NextNode(), root_1);

            	    // The required first identifier means at least one IDENT is in the stream on a
            	    // normal parse, so this exception is not reached then.
            	    if ( !(stream_IDENT.HasNext) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_IDENT.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_IDENT.NextNode());

            	    }
            	    stream_IDENT.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Stop = input.LT(-1);

            		// Unwraps the nil holder, so the value returned is the MOSTF node with its
            		// identifiers as children.
            		retval.Tree = adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	// The parser reaches this point only after Recover has run, so the node's end token
    	// reflects whatever recovery consumed.
    	retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Same shape as leastf below, but rooted at MOSTEQ. For example, "mosteq(x, y)" becomes
    /// ^(MOSTEQ x y).
    /// </summary>
    [GrammarRule("mosteq")]
    private AstParserRuleReturnScope<object, IToken> mosteq() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // Recorded before any matching so the start is known even if the keyword itself fails to
        // match.
        retval.Start = input.LT(1);


        object root_0 = null;

        IToken MOSTEQ1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken IDENT5 = null;
        IToken RPAR6 = null;

        RewriteRuleTokenStream stream_MOSTEQ = new RewriteRuleTokenStream(adaptor,"token MOSTEQ");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");
        try
    	{
            // MOSTEQ^ LPAR ! IDENT ( COM ! IDENT )* RPAR !
            {
            	// The keyword token is stored in stream_MOSTEQ, which is where the rewrite later
            	// takes the root node from.
            	MOSTEQ1=(IToken)Match(input,MOSTEQ,Follow._MOSTEQ_in_mosteq846); 
            	stream_MOSTEQ.Add(MOSTEQ1);


            	LPAR2=(IToken)Match(input,LPAR,Follow._LPAR_in_mosteq848); 
            	stream_LPAR.Add(LPAR2);

            	// The first list element, and the only one required; further ones come from the
            	// loop below.
            	IDENT3=(IToken)Match(input,IDENT,Follow._IDENT_in_mosteq850); 
            	stream_IDENT.Add(IDENT3);

            	// ( COM ! IDENT )*
            	do 
            	{
            	    // Exiting is the default choice; only a comma picks the repeat branch, which
            	    // then demands another IDENT.
            	    int alt60 = 2;
            	    int LA60_0 = input.LA(1);

            	    if ( (LA60_0 == COM) )
            	    {
            	        alt60 = 1;
            	    }

            	    if (alt60 != 1)
            	    {
            	        break;
            	    }

            	    // COM ! IDENT
            	    COM4=(IToken)Match(input,COM,Follow._COM_in_mosteq853); 
            	    stream_COM.Add(COM4);

            	    // Each extra identifier joins the same stream as the first, so the tree does
            	    // not tell the first argument apart from the rest.
            	    IDENT5=(IToken)Match(input,IDENT,Follow._IDENT_in_mosteq855); 
            	    stream_IDENT.Add(IDENT5);
            	} while (true);

            	RPAR6=(IToken)Match(input,RPAR,Follow._RPAR_in_mosteq859); 
            	stream_RPAR.Add(RPAR6);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// -> ^( MOSTEQ ( IDENT )+ )
            	{
            	    {
            	    object root_1 = adaptor.Nil();
            	    // The comma and parenthesis tokens collected above never reach this tree; only
            	    // the keyword and identifiers do.
            	    root_1 = adaptor.BecomeRoot(stream_MOSTEQ.NextNode(), root_1);

            	    if ( !(stream_IDENT.HasNext) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_IDENT.HasNext )
            	    {
            	        // "mosteq(p, q, r)" gives three children under MOSTEQ, in that order.
            	        adaptor.AddChild(root_1, stream_IDENT.NextNode());

            	    }
            	    stream_IDENT.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	// Fixes the end of the rule's span at the closing parenthesis before the
            	// boundaries are set on the tree.
            	retval.Tree = root_0;retval.Stop = input.LT(-1);

            		retval.Tree = adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	// The caller receives this error node as an ordinary result and is not told of the failure
    	// by an exception.
    	retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Same shape as leastf below, but rooted at MOSTEQF. For example, "mosteqf(x, y)" becomes
    /// ^(MOSTEQF x y).
    /// </summary>
    [GrammarRule("mosteqf")]
    private AstParserRuleReturnScope<object, IToken> mosteqf() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // The start token is needed both on success for the boundaries and on failure for the
        // error node.
        retval.Start = input.LT(1);


        object root_0 = null;

        IToken MOSTEQF1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken IDENT5 = null;
        IToken RPAR6 = null;

        RewriteRuleTokenStream stream_MOSTEQF = new RewriteRuleTokenStream(adaptor,"token MOSTEQF");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");
        try
    	{
            // MOSTEQF^ LPAR ! IDENT ( COM ! IDENT )* RPAR !
            {
            	// On a mismatch, Match gets this rule's follow set for the keyword position, which
            	// guides its recovery.
            	MOSTEQF1=(IToken)Match(input,MOSTEQF,Follow._MOSTEQF_in_mosteqf876); 
            	stream_MOSTEQF.Add(MOSTEQF1);


            	LPAR2=(IToken)Match(input,LPAR,Follow._LPAR_in_mosteqf878); 
            	stream_LPAR.Add(LPAR2);

            	IDENT3=(IToken)Match(input,IDENT,Follow._IDENT_in_mosteqf880); 
            	stream_IDENT.Add(IDENT3);

            	// ( COM ! IDENT )*
            	do 
            	{
            	    // The same one-token decision as the other rules: a comma continues the list,
            	    // anything else ends it.
            	    int alt61 = 2;
            	    int LA61_0 = input.LA(1);

            	    if ( (LA61_0 == COM) )
            	    {
            	        alt61 = 1;
            	    }

            	    if (alt61 != 1)
            	    {
            	        break;
            	    }

            	    // COM ! IDENT
            	    COM4=(IToken)Match(input,COM,Follow._COM_in_mosteqf883); 
            	    stream_COM.Add(COM4);

            	    // After a comma an identifier is required, so "mosteqf(a,,b)" fails here on
            	    // the second comma.
            	    IDENT5=(IToken)Match(input,IDENT,Follow._IDENT_in_mosteqf885); 
            	    stream_IDENT.Add(IDENT5);
            	} while (true);

            	RPAR6=(IToken)Match(input,RPAR,Follow._RPAR_in_mosteqf889); 
            	stream_RPAR.Add(RPAR6);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// -> ^( MOSTEQF ( IDENT )+ )
            	{
            	    {
            	    object root_1 = adaptor.Nil();
            	    // The tree built is ^(MOSTEQF id ...) with every matched identifier under the
            	    // keyword.
            	    root_1 = adaptor.BecomeRoot(stream_MOSTEQF.NextNode(), root_1);

            	    if ( !(stream_IDENT.HasNext) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_IDENT.HasNext )
            	    {
            	        // Drains the identifier stream into the root in matching order.
            	        adaptor.AddChild(root_1, stream_IDENT.NextNode());

            	    }
            	    stream_IDENT.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Stop = input.LT(-1);

            		// Because root_0 has one child, post-processing returns the MOSTEQF subtree
            		// directly.
            		retval.Tree = adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	// Error handling matches the other rules: the error is reported, tokens are skipped until
    	// parsing can continue, and an error node is returned.
    	retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Same shape as leastf below, but rooted at LEAST. For example, "least(x, y)" becomes
    /// ^(LEAST x y).
    /// </summary>
    [GrammarRule("least")]
    private AstParserRuleReturnScope<object, IToken> least() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // As in the rules above, the start token is set before the keyword is matched.
        retval.Start = input.LT(1);


        object root_0 = null;

        IToken LEAST1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken IDENT5 = null;
        IToken RPAR6 = null;

        RewriteRuleTokenStream stream_LEAST = new RewriteRuleTokenStream(adaptor,"token LEAST");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");
        try
    	{
            // LEAST^ LPAR ! IDENT ( COM ! IDENT )* RPAR !
            {
            	// The keyword becomes the root node in the rewrite and is not a sibling of the
            	// arguments.
            	LEAST1=(IToken)Match(input,LEAST,Follow._LEAST_in_least906); 
            	stream_LEAST.Add(LEAST1);


            	LPAR2=(IToken)Match(input,LPAR,Follow._LPAR_in_least908); 
            	stream_LPAR.Add(LPAR2);

            	// Without this first identifier the rule cannot succeed; "least()" fails here.
            	IDENT3=(IToken)Match(input,IDENT,Follow._IDENT_in_least910); 
            	stream_IDENT.Add(IDENT3);

            	// ( COM ! IDENT )*
            	do 
            	{
            	    // LA(1) only looks at the next token without consuming it, so the loop body
            	    // still matches the comma itself.
            	    int alt62 = 2;
            	    int LA62_0 = input.LA(1);

            	    if ( (LA62_0 == COM) )
            	    {
            	        alt62 = 1;
            	    }

            	    if (alt62 != 1)
            	    {
            	        break;
            	    }

            	    // COM ! IDENT
            	    COM4=(IToken)Match(input,COM,Follow._COM_in_least913); 
            	    stream_COM.Add(COM4);

            	    // For "least(m, n)" this runs once and adds n after m in the identifier
            	    // stream.
            	    IDENT5=(IToken)Match(input,IDENT,Follow._IDENT_in_least915); 
            	    stream_IDENT.Add(IDENT5);
            	} while (true);

            	RPAR6=(IToken)Match(input,RPAR,Follow._RPAR_in_least919); 
            	stream_RPAR.Add(RPAR6);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// -> ^( LEAST ( IDENT )+ )
            	{
            	    {
            	    object root_1 = adaptor.Nil();
            	    // LEAST is the root, and every IDENT collected above is attached under it.
            	    root_1 = adaptor.BecomeRoot(stream_LEAST.NextNode(), root_1);

            	    if ( !(stream_IDENT.HasNext) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_IDENT.HasNext )
            	    {
            	        // Each call to NextNode makes a node from the next stored token, so the
            	        // children keep the input order.
            	        adaptor.AddChild(root_1, stream_IDENT.NextNode());

            	    }
            	    stream_IDENT.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Stop = input.LT(-1);

            		// The nil wrapper is removed here, so the caller sees the LEAST node as the
            		// rule's tree.
            		retval.Tree = adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	// The error node covers the tokens from the rule's start through whatever Recover
    	// consumed.
    	retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Matches the LEASTF keyword followed by a parenthesised list of one or more identifiers
    /// separated by commas, and rewrites it to a tree rooted at LEASTF whose children are the
    /// identifiers in order, dropping the punctuation; the other comparison rules in this class
    /// follow the same pattern with their own keyword.
    /// </summary>
    [GrammarRule("leastf")]
    private AstParserRuleReturnScope<object, IToken> leastf() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // The start token is used for the token boundaries on success and for the error node on
        // failure.
        retval.Start = input.LT(1);


        object root_0 = null;

        IToken LEASTF1 = null;
        IToken LPAR2 = null;
        IToken IDENT3 = null;
        IToken COM4 = null;
        IToken IDENT5 = null;
        IToken RPAR6 = null;

        RewriteRuleTokenStream stream_LEASTF = new RewriteRuleTokenStream(adaptor,"token LEASTF");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");
        try
    	{
            // LEASTF^ LPAR ! IDENT ( COM ! IDENT )* RPAR !
            {
            	// A wrong token here sends control to the catch block unless Match can repair the
            	// input in place.
            	LEASTF1=(IToken)Match(input,LEASTF,Follow._LEASTF_in_leastf936); 
            	stream_LEASTF.Add(LEASTF1);


            	LPAR2=(IToken)Match(input,LPAR,Follow._LPAR_in_leastf938); 
            	stream_LPAR.Add(LPAR2);

            	IDENT3=(IToken)Match(input,IDENT,Follow._IDENT_in_leastf940); 
            	stream_IDENT.Add(IDENT3);

            	// ( COM ! IDENT )*
            	do 
            	{
            	    // The loop keeps going while a comma comes next. "leastf(a, b, c)" runs the
            	    // body twice before RPAR ends it.
            	    int alt64 = 2;
            	    int LA64_0 = input.LA(1);

            	    if ( (LA64_0 == COM) )
            	    {
            	        alt64 = 1;
            	    }

            	    if (alt64 != 1)
            	    {
            	        break;
            	    }

            	    // COM ! IDENT
            	    COM4=(IToken)Match(input,COM,Follow._COM_in_leastf943); 
            	    stream_COM.Add(COM4);

            	    // Each identifier after a comma is added to the same stream as the first,
            	    // ready for the rewrite.
            	    IDENT5=(IToken)Match(input,IDENT,Follow._IDENT_in_leastf945); 
            	    stream_IDENT.Add(IDENT5);
            	} while (true);

            	RPAR6=(IToken)Match(input,RPAR,Follow._RPAR_in_leastf949); 
            	stream_RPAR.Add(RPAR6);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// -> ^( LEASTF ( IDENT )+ )
            	{
            	    {
            	    object root_1 = adaptor.Nil();
            	    // Builds the root from the stored LEASTF token; LPAR, COM and RPAR tokens are
            	    // not used from here on.
            	    root_1 = adaptor.BecomeRoot(stream_LEASTF.NextNode(), root_1);

            	    if ( !(stream_IDENT.HasNext) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_IDENT.HasNext )
            	    {
            	        // "leastf(a, b, c)" ends up as LEASTF with the children a, b and c in that
            	        // order.
            	        adaptor.AddChild(root_1, stream_IDENT.NextNode());

            	    }
            	    stream_IDENT.Reset();

            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Stop = input.LT(-1);

            		// Returns the subtree without the nil holder because root_0 has exactly one
            		// child.
            		retval.Tree = adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	// Recovery and the error node make sure a caller always gets a non-null tree back, even
    	// for bad input.
    	retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Parses the LEASTEQ keyword with a parenthesised list of one or more identifiers separated by
    /// commas, and returns a tree rooted at LEASTEQ with those identifiers as children in input
    /// order.
    /// </summary>
    [GrammarRule("leasteq")]
    private AstParserRuleReturnScope<object, IToken> leasteq() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);


        object root_0 = null;

        // These token locals use different number suffixes from the rules above, but they play the
        // same roles: keyword, punctuation and identifiers.
        IToken LEASTEQ7 = null;
        IToken LPAR8 = null;
        IToken IDENT9 = null;
        IToken COM10 = null;
        IToken IDENT11 = null;
        IToken RPAR12 = null;

        RewriteRuleTokenStream stream_LEASTEQ = new RewriteRuleTokenStream(adaptor,"token LEASTEQ");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");
        try
    	{
            // LEASTEQ^ LPAR ! IDENT ( COM ! IDENT )* RPAR !
            {
            	// The keyword must be the next token; on a mismatch, Match uses this rule's follow
            	// set to recover.
            	LEASTEQ7=(IToken)Match(input,LEASTEQ,Follow._LEASTEQ_in_leasteq966); 
            	stream_LEASTEQ.Add(LEASTEQ7);


            	LPAR8=(IToken)Match(input,LPAR,Follow._LPAR_in_leasteq968); 
            	stream_LPAR.Add(LPAR8);

            	IDENT9=(IToken)Match(input,IDENT,Follow._IDENT_in_leasteq970); 
            	stream_IDENT.Add(IDENT9);

            	// ( COM ! IDENT )*
            	do 
            	{
            	    // Choosing 1 only on a comma means the list ends at the first token that is
            	    // not a comma.
            	    int alt63 = 2;
            	    int LA63_0 = input.LA(1);

            	    if ( (LA63_0 == COM) )
            	    {
            	        alt63 = 1;
            	    }

            	    if (alt63 != 1)
            	    {
            	        break;
            	    }

            	    // COM ! IDENT
            	    COM10=(IToken)Match(input,COM,Follow._COM_in_leasteq973); 
            	    stream_COM.Add(COM10);

            	    // A comma not followed by an identifier, as in "leasteq(a,)", fails at this
            	    // match.
            	    IDENT11=(IToken)Match(input,IDENT,Follow._IDENT_in_leasteq975); 
            	    stream_IDENT.Add(IDENT11);
            	} while (true);

            	RPAR12=(IToken)Match(input,RPAR,Follow._RPAR_in_leasteq979); 
            	stream_RPAR.Add(RPAR12);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// -> ^( LEASTEQ ( IDENT )+ )
            	{
            	    {
            	    object root_1 = adaptor.Nil();
            	    // Everything added to root_1 after this point hangs under the LEASTEQ node.
            	    root_1 = adaptor.BecomeRoot(stream_LEASTEQ.NextNode(), root_1);

            	    if ( !(stream_IDENT.HasNext) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_IDENT.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_IDENT.NextNode());

            	    }
            	    stream_IDENT.Reset();

            	    // root_0 now holds the single LEASTEQ subtree, which post-processing below
            	    // returns without the wrapper.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Stop = input.LT(-1);

            		// The returned tree is the LEASTEQ node with one IDENT child per identifier
            		// matched.
            		retval.Tree = adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	// The error is recorded in the errors list before this node is built, so it shows up in
    	// getErrors as well.
    	retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }

    /// <summary>
    /// Parses the LEASTEQF keyword with a parenthesised list of one or more identifiers separated
    /// by commas, and returns a tree rooted at LEASTEQF with the identifiers as its children and no
    /// punctuation nodes.
    /// </summary>
    [GrammarRule("leasteqf")]
    private AstParserRuleReturnScope<object, IToken> leasteqf() {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);


        object root_0 = null;

        IToken LEASTEQF13 = null;
        IToken LPAR14 = null;
        IToken IDENT15 = null;
        IToken COM16 = null;
        IToken IDENT17 = null;
        IToken RPAR18 = null;

        RewriteRuleTokenStream stream_LEASTEQF = new RewriteRuleTokenStream(adaptor,"token LEASTEQF");
        RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
        RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
        RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
        RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");
        try
    	{
            // LEASTEQF^ LPAR ! IDENT ( COM ! IDENT )* RPAR !
            {
            	// A mismatch on the keyword sends control to the catch block, which reports it and
            	// returns an error node.
            	LEASTEQF13=(IToken)Match(input,LEASTEQF,Follow._LEASTEQF_in_leasteqf995); 
            	stream_LEASTEQF.Add(LEASTEQF13);


            	LPAR14=(IToken)Match(input,LPAR,Follow._LPAR_in_leasteqf997); 
            	stream_LPAR.Add(LPAR14);

            	IDENT15=(IToken)Match(input,IDENT,Follow._IDENT_in_leasteqf999); 
            	stream_IDENT.Add(IDENT15);

            	// ( COM ! IDENT )*
            	do 
            	{
            	    // Any token other than a comma leaves the loop, so "leasteqf(x)" keeps one
            	    // identifier and goes straight to the closing parenthesis.
            	    int alt65 = 2;
            	    int LA65_0 = input.LA(1);

            	    if ( (LA65_0 == COM) )
            	    {
            	        alt65 = 1;
            	    }

            	    if (alt65 != 1)
            	    {
            	        break;
            	    }

            	    // COM ! IDENT
            	    COM16=(IToken)Match(input,COM,Follow._COM_in_leasteqf1002); 
            	    stream_COM.Add(COM16);

            	    // Each extra identifier is stored in order after the one matched before the
            	    // loop.
            	    IDENT17=(IToken)Match(input,IDENT,Follow._IDENT_in_leasteqf1004); 
            	    stream_IDENT.Add(IDENT17);
            	} while (true);

            	RPAR18=(IToken)Match(input,RPAR,Follow._RPAR_in_leasteqf1008); 
            	stream_RPAR.Add(RPAR18);



            	// AST REWRITE
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = adaptor.Nil();
            	// -> ^( LEASTEQF ( IDENT )+ )
            	{
            	    {
            	    object root_1 = adaptor.Nil();
            	    // LEASTEQF becomes the root, and the identifiers are attached to it below.
            	    root_1 = adaptor.BecomeRoot(stream_LEASTEQF.NextNode(), root_1);

            	    if ( !(stream_IDENT.HasNext) ) {
            	        throw new RewriteEarlyExitException();
            	    }
            	    while ( stream_IDENT.HasNext )
            	    {
            	        adaptor.AddChild(root_1, stream_IDENT.NextNode());

            	    }
            	    stream_IDENT.Reset();

            	    // Places the built subtree under the nil holder that post-processing unwraps.
            	    adaptor.AddChild(root_0, root_1);
            	    }

            	}

            	retval.Tree = root_0;retval.Stop = input.LT(-1);

            		// The returned tree is the LEASTEQF node, with its token span running from the
            		// keyword through the closing parenthesis.
            		retval.Tree = adaptor.RulePostProcessing(root_0);
            		adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);
            }

        }
        catch (RecognitionException re) 
    	{
            ReportError(re);
            Recover(input,re);
    	// The node covers the rule's start token through the last token consumed during recovery
    	// and is returned like a normal result.
    	retval.Tree = adaptor.ErrorNode(input, (IToken) retval.Start, input.LT(-1), re);
        }
        return retval;
    }
    private static partial class Follow {
        /// <summary>
        /// Each field is a static token set named after the element it belongs to and the rule
        /// position it appears at; the matching field is passed to Match so error recovery knows
        /// which tokens may come next at that point. The sets are shared by all parser instances
        /// and only read.
        /// </summary>
        public static readonly BitSet _andexpression_in_expression45;
        public static readonly BitSet _EOF_in_expression47;
        public static readonly BitSet _orexpression_in_andexpression61;
        public static readonly BitSet _AND_in_andexpression64;
        public static readonly BitSet _orexpression_in_andexpression67;
        public static readonly BitSet _notexpression_in_orexpression79;
        public static readonly BitSet _OR_in_orexpression82;
        public static readonly BitSet _notexpression_in_orexpression85;
        public static readonly BitSet _NOT_in_notexpression100;
        public static readonly BitSet _atom_in_notexpression103;
        public static readonly BitSet _atom_in_notexpression107;
        public static readonly BitSet _cmd_in_atom118;
        public static readonly BitSet _LPAR_in_atom122;
        public static readonly BitSet _andexpression_in_atom125;
        public static readonly BitSet _RPAR_in_atom127;
        public static readonly BitSet _form_in_cmd139;
        public static readonly BitSet _size_in_cmd143;
        public static readonly BitSet _sizef_in_cmd147;
        public static readonly BitSet _min_in_cmd151;
        public static readonly BitSet _minf_in_cmd155;
        public static readonly BitSet _max_in_cmd159;
        public static readonly BitSet _maxf_in_cmd163;
        public static readonly BitSet _one_in_cmd167;
        public static readonly BitSet _onef_in_cmd171;
        public static readonly BitSet _none_in_cmd175;
        public static readonly BitSet _nonef_in_cmd179;
        public static readonly BitSet _only_in_cmd183;
        public static readonly BitSet _onlyf_in_cmd187;
        public static readonly BitSet _more_in_cmd191;
        public static readonly BitSet _moref_in_cmd195;
        public static readonly BitSet _moreeq_in_cmd199;
        public static readonly BitSet _moreeqf_in_cmd203;
        public static readonly BitSet _most_in_cmd207;
        public static readonly BitSet _mostf_in_cmd211;
        public static readonly BitSet _mosteq_in_cmd215;
        public static readonly BitSet _mosteqf_in_cmd219;
        public static readonly BitSet _least_in_cmd223;
        public static readonly BitSet _leastf_in_cmd227;
        public static readonly BitSet _leasteq_in_cmd231;
        public static readonly BitSet _leasteqf_in_cmd235;
        public static readonly BitSet _FORM_in_form247;
        public static readonly BitSet _LPAR_in_form249;
        public static readonly BitSet _FORMATION_in_form251;
        public static readonly BitSet _RPAR_in_form253;
        public static readonly BitSet _SIZE_in_size269;
        public static readonly BitSet _LPAR_in_size271;
        public static readonly BitSet _INT_in_size273;
        public static readonly BitSet _RPAR_in_size275;
        public static readonly BitSet _SIZE_in_size290;
        public static readonly BitSet _LPAR_in_size292;
        public static readonly BitSet _INT_in_size294;
        public static readonly BitSet _COM_in_size296;
        public static readonly BitSet _INT_in_size298;
        public static readonly BitSet _RPAR_in_size300;
        public static readonly BitSet _SIZEF_in_sizef318;
        public static readonly BitSet _LPAR_in_sizef320;
        public static readonly BitSet _INT_in_sizef322;
        public static readonly BitSet _RPAR_in_sizef324;
        public static readonly BitSet _SIZEF_in_sizef338;
        public static readonly BitSet _LPAR_in_sizef340;
        public static readonly BitSet _INT_in_sizef342;
        public static readonly BitSet _COM_in_sizef344;
        public static readonly BitSet _INT_in_sizef346;
        public static readonly BitSet _RPAR_in_sizef348;
        public static readonly BitSet _MIN_in_min366;
        public static readonly BitSet _LPAR_in_min368;
        public static readonly BitSet _IDENT_in_min371;
        public static readonly BitSet _COM_in_min373;
        public static readonly BitSet _INT_in_min377;
        public static readonly BitSet _RPAR_in_min379;
        public static readonly BitSet _MINF_in_minf398;
        public static readonly BitSet _LPAR_in_minf400;
        public static readonly BitSet _IDENT_in_minf403;
        public static readonly BitSet _COM_in_minf405;
        public static readonly BitSet _INT_in_minf409;
        public static readonly BitSet _RPAR_in_minf411;
        public static readonly BitSet _MAX_in_max430;
        public static readonly BitSet _LPAR_in_max432;
        public static readonly BitSet _IDENT_in_max435;
        public static readonly BitSet _COM_in_max437;
        public static readonly BitSet _INT_in_max441;
        public static readonly BitSet _RPAR_in_max443;
        public static readonly BitSet _MAXF_in_maxf462;
        public static readonly BitSet _LPAR_in_maxf464;
        public static readonly BitSet _IDENT_in_maxf467;
        public static readonly BitSet _COM_in_maxf469;
        public static readonly BitSet _INT_in_maxf473;
        public static readonly BitSet _RPAR_in_maxf475;
        public static readonly BitSet _ONE_in_one494;
        public static readonly BitSet _LPAR_in_one496;
        public static readonly BitSet _IDENT_in_one498;
        public static readonly BitSet _COM_in_one501;
        public static readonly BitSet _IDENT_in_one503;
        public static readonly BitSet _RPAR_in_one507;
        public static readonly BitSet _ONEF_in_onef524;
        public static readonly BitSet _LPAR_in_onef526;
        public static readonly BitSet _IDENT_in_onef528;
        public static readonly BitSet _COM_in_onef531;
        public static readonly BitSet _IDENT_in_onef533;
        public static readonly BitSet _RPAR_in_onef537;
        public static readonly BitSet _NONE_in_none554;
        public static readonly BitSet _LPAR_in_none556;
        public static readonly BitSet _IDENT_in_none558;
        public static readonly BitSet _COM_in_none561;
        public static readonly BitSet _IDENT_in_none563;
        public static readonly BitSet _RPAR_in_none567;
        public static readonly BitSet _NONEF_in_nonef584;
        public static readonly BitSet _LPAR_in_nonef586;
        public static readonly BitSet _IDENT_in_nonef588;
        public static readonly BitSet _COM_in_nonef591;
        public static readonly BitSet _IDENT_in_nonef593;
        public static readonly BitSet _RPAR_in_nonef597;
        public static readonly BitSet _ONLY_in_only614;
        public static readonly BitSet _LPAR_in_only616;
        public static readonly BitSet _IDENT_in_only618;
        public static readonly BitSet _COM_in_only621;
        public static readonly BitSet _IDENT_in_only623;
        public static readonly BitSet _RPAR_in_only627;
        public static readonly BitSet _ONLYF_in_onlyf644;
        public static readonly BitSet _LPAR_in_onlyf646;
        public static readonly BitSet _IDENT_in_onlyf648;
        public static readonly BitSet _COM_in_onlyf651;
        public static readonly BitSet _IDENT_in_onlyf653;
        public static readonly BitSet _RPAR_in_onlyf657;
        public static readonly BitSet _MORE_in_more674;
        public static readonly BitSet _LPAR_in_more676;
        public static readonly BitSet _IDENT_in_more678;
        public static readonly BitSet _COM_in_more680;
        public static readonly BitSet _IDENT_in_more682;
        public static readonly BitSet _RPAR_in_more684;
        public static readonly BitSet _MOREF_in_moref702;
        public static readonly BitSet _LPAR_in_moref704;
        public static readonly BitSet _IDENT_in_moref706;
        public static readonly BitSet _COM_in_moref708;
        public static readonly BitSet _IDENT_in_moref710;
        public static readonly BitSet _RPAR_in_moref712;
        public static readonly BitSet _MOREEQ_in_moreeq730;
        public static readonly BitSet _LPAR_in_moreeq732;
        public static readonly BitSet _IDENT_in_moreeq734;
        public static readonly BitSet _COM_in_moreeq736;
        public static readonly BitSet _IDENT_in_moreeq738;
        public static readonly BitSet _RPAR_in_moreeq740;
        public static readonly BitSet _MOREEQF_in_moreeqf758;
        public static readonly BitSet _LPAR_in_moreeqf760;
        public static readonly BitSet _IDENT_in_moreeqf762;
        public static readonly BitSet _COM_in_moreeqf764;
        public static readonly BitSet _IDENT_in_moreeqf766;
        public static readonly BitSet _RPAR_in_moreeqf768;
        /// <summary>
        /// The six sets for the most rule, one for each Match call in it: keyword, opening
        /// parenthesis, first identifier, comma, repeated identifier and closing parenthesis.
        /// </summary>
        public static readonly BitSet _MOST_in_most786;
        public static readonly BitSet _LPAR_in_most788;
        public static readonly BitSet _IDENT_in_most790;
        public static readonly BitSet _COM_in_most793;
        public static readonly BitSet _IDENT_in_most795;
        public static readonly BitSet _RPAR_in_most799;
        public static readonly BitSet _MOSTF_in_mostf816;
        public static readonly BitSet _LPAR_in_mostf818;
        public static readonly BitSet _IDENT_in_mostf820;
        public static readonly BitSet _COM_in_mostf823;
        public static readonly BitSet _IDENT_in_mostf825;
        public static readonly BitSet _RPAR_in_mostf829;
        public static readonly BitSet _MOSTEQ_in_mosteq846;
        public static readonly BitSet _LPAR_in_mosteq848;
        public static readonly BitSet _IDENT_in_mosteq850;
        public static readonly BitSet _COM_in_mosteq853;
        public static readonly BitSet _IDENT_in_mosteq855;
        public static readonly BitSet _RPAR_in_mosteq859;
        public static readonly BitSet _MOSTEQF_in_mosteqf876;
        public static readonly BitSet _LPAR_in_mosteqf878;
        public static readonly BitSet _IDENT_in_mosteqf880;
        public static readonly BitSet _COM_in_mosteqf883;
        public static readonly BitSet _IDENT_in_mosteqf885;
        public static readonly BitSet _RPAR_in_mosteqf889;
        /// <summary>
        /// The least family follows the same layout of six sets per rule, in the order its Match
        /// calls use them.
        /// </summary>
        public static readonly BitSet _LEAST_in_least906;
        public static readonly BitSet _LPAR_in_least908;
        public static readonly BitSet _IDENT_in_least910;
        public static readonly BitSet _COM_in_least913;
        public static readonly BitSet _IDENT_in_least915;
        public static readonly BitSet _RPAR_in_least919;
        public static readonly BitSet _LEASTF_in_leastf936;
        public static readonly BitSet _LPAR_in_leastf938;
        public static readonly BitSet _IDENT_in_leastf940;
        public static readonly BitSet _COM_in_leastf943;
        public static readonly BitSet _IDENT_in_leastf945;
        public static readonly BitSet _RPAR_in_leastf949;
        public static readonly BitSet _LEASTEQ_in_leasteq966;
        public static readonly BitSet _LPAR_in_leasteq968;
        public static readonly BitSet _IDENT_in_leasteq970;
        public static readonly BitSet _COM_in_leasteq973;
        public static readonly BitSet _IDENT_in_leasteq975;
        public static readonly BitSet _RPAR_in_leasteq979;
        public static readonly BitSet _LEASTEQF_in_leasteqf995;
        public static readonly BitSet _LPAR_in_leasteqf997;
        public static readonly BitSet _IDENT_in_leasteqf999;
        public static readonly BitSet _COM_in_leasteqf1002;
        public static readonly BitSet _IDENT_in_leasteqf1004;
        public static readonly BitSet _RPAR_in_leasteqf1008;
    }
}
}
