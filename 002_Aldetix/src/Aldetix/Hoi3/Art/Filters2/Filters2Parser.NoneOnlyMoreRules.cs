namespace  Aldetix.Hoi3.Art.Filters2  {
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;

using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


using Antlr.Runtime.Tree;
public partial class Filters2Parser : Parser {

	// $ANTLR start "nonef"
	// ../../../art/parser6/JFilters2.g:269:1: nonef : NONEF LPAR IDENT ( COM IDENT )* RPAR -> ^( NONEF ( IDENT )+ ) ;
	[GrammarRule("nonef")]
	private AstParserRuleReturnScope<object, IToken> nonef()
	{
		// Each rule returns a scope holding the tree it built and the first and last tokens it
		// covered; on a syntax error the tree is an error node rather than a thrown exception.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		// Record the first token before anything is consumed, so an error node can still span from
		// where the rule started.
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken NONEF75 = null;
		IToken LPAR76 = null;
		IToken IDENT77 = null;
		IToken COM78 = null;
		IToken IDENT79 = null;
		IToken RPAR80 = null;

		RewriteRuleTokenStream stream_NONEF = new RewriteRuleTokenStream(adaptor,"token NONEF");
		RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
		RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
		RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
		RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");

		try 
    	{
			// ../../../art/parser6/JFilters2.g:273:2: ( NONEF LPAR IDENT ( COM IDENT )* RPAR -> ^( NONEF ( IDENT )+ ) )
			// ../../../art/parser6/JFilters2.g:273:4: NONEF LPAR IDENT ( COM IDENT )* RPAR
			{
			// Match consumes the token if it has the expected type; otherwise it throws a
			// RecognitionException, which the catch below turns into an error node.
			NONEF75=(IToken)Match(input,NONEF,Follow._NONEF_in_nonef584); 
			stream_NONEF.Add(NONEF75);

			LPAR76=(IToken)Match(input,LPAR,Follow._LPAR_in_nonef586); 
			stream_LPAR.Add(LPAR76);

			IDENT77=(IToken)Match(input,IDENT,Follow._IDENT_in_nonef588); 
			stream_IDENT.Add(IDENT77);

			// ../../../art/parser6/JFilters2.g:273:21: ( COM IDENT )*
			do 
			{
				// The list continues only when the next token is a comma; any other token ends it.
				// With a trailing comma, as in "(a,)", the IDENT match inside the loop fails and
				// the whole rule reports an error.
				int alt9 = 2;
				int LA9_0 = input.LA(1);

				if ((LA9_0 == COM))
				{
					alt9 = 1;
				}


				switch (alt9) 
				{
				case 1 :
					// ../../../art/parser6/JFilters2.g:273:22: COM IDENT
					{
					COM78=(IToken)Match(input,COM,Follow._COM_in_nonef591); 
					stream_COM.Add(COM78);

					IDENT79=(IToken)Match(input,IDENT,Follow._IDENT_in_nonef593); 
					stream_IDENT.Add(IDENT79);

					}
					break;

				default:
					goto loop9;
				}
			} while (true);

			loop9:
				;	// Stops C# compiler whinging that label 'loop9' has no statements

			// The closing parenthesis is required, so "(a b)" fails here after "a" has been
			// accepted.
			RPAR80=(IToken)Match(input,RPAR,Follow._RPAR_in_nonef597); 
			stream_RPAR.Add(RPAR80);



			// AST REWRITE
			// elements:          NONEF, IDENT
			// token labels:      
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			// The rule's tree starts as a nil list; RulePostProcessing later collapses a nil root
			// with a single child, so callers receive the keyword node itself.
			root_0 = (object)adaptor.Nil();
			// 274:2: -> ^( NONEF ( IDENT )+ )
			{
				// ../../../art/parser6/JFilters2.g:274:5: ^( NONEF ( IDENT )+ )
				{
				object root_1 = (object)adaptor.Nil();
				// The keyword token becomes the parent and every identifier becomes its child.
				// Parentheses and commas are collected but never added, so they do not appear in
				// the tree.
				root_1 = (object)adaptor.BecomeRoot(stream_NONEF.NextNode(), root_1);
				// The rewrite needs at least one identifier. The first IDENT is always added
				// before the loop, so a successful match never has an empty stream.
				if (!(stream_IDENT.HasNext))
				{
					throw new RewriteEarlyExitException();
				}
				// Children keep their source order. For example, "(a, b, c)" gives a keyword node
				// with children a, b and c.
				while ( stream_IDENT.HasNext )
				{
					adaptor.AddChild(root_1, stream_IDENT.NextNode());

				}
				// Reset rewinds the identifier stream after it has been drained, leaving it in a
				// consistent state once the rewrite finishes.
				stream_IDENT.Reset();

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;
			}

			// LT(-1) is the last token consumed, which is the closing parenthesis on success.
			retval.Stop = input.LT(-1);

			retval.Tree = adaptor.RulePostProcessing(root_0);
			// Token boundaries let later stages map the node back to its span of source text.
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e) 
		{
		    // Report first, then Recover, which skips input so that parsing can go on after the
		    // faulty expression.
		    ReportError(e);
		    Recover(input,e);
			// The error node covers everything from the rule's first token to the last token
			// consumed, including tokens skipped during recovery.
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		}
		finally 
    	{
        }
		return retval;
	}
	// $ANTLR end "nonef"

	// $ANTLR start "only"
	// ../../../art/parser6/JFilters2.g:276:1: only : ONLY LPAR IDENT ( COM IDENT )* RPAR -> ^( ONLY ( IDENT )+ ) ;
	[GrammarRule("only")]
	private AstParserRuleReturnScope<object, IToken> only()
	{
		// Same shape as nonef, but with the ONLY keyword as the parent: one or more
		// comma-separated identifiers.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken ONLY83 = null;
		IToken LPAR84 = null;
		IToken IDENT85 = null;
		IToken COM86 = null;
		IToken IDENT87 = null;
		IToken RPAR88 = null;

		RewriteRuleTokenStream stream_ONLY = new RewriteRuleTokenStream(adaptor,"token ONLY");
		RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
		RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
		RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
		RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");

		try 
    	{
			// ../../../art/parser6/JFilters2.g:277:2: ( ONLY LPAR IDENT ( COM IDENT )* RPAR -> ^( ONLY ( IDENT )+ ) )
			// ../../../art/parser6/JFilters2.g:277:4: ONLY LPAR IDENT ( COM IDENT )* RPAR
			{
			ONLY83=(IToken)Match(input,ONLY,Follow._ONLY_in_only614); 
			stream_ONLY.Add(ONLY83);

			LPAR84=(IToken)Match(input,LPAR,Follow._LPAR_in_only616); 
			stream_LPAR.Add(LPAR84);

			IDENT85=(IToken)Match(input,IDENT,Follow._IDENT_in_only618); 
			stream_IDENT.Add(IDENT85);

			// ../../../art/parser6/JFilters2.g:277:20: ( COM IDENT )*
			do 
			{
				// A comma continues the list; any other token ends it before the closing
				// parenthesis is matched.
				int alt10 = 2;
				int LA10_0 = input.LA(1);

				if ((LA10_0 == COM))
				{
					alt10 = 1;
				}


				switch (alt10) 
				{
				case 1 :
					// ../../../art/parser6/JFilters2.g:277:21: COM IDENT
					{
					COM86=(IToken)Match(input,COM,Follow._COM_in_only621); 
					stream_COM.Add(COM86);

					IDENT87=(IToken)Match(input,IDENT,Follow._IDENT_in_only623); 
					stream_IDENT.Add(IDENT87);

					}
					break;

				default:
					goto loop10;
				}
			} while (true);

			loop10:
				;	// Stops C# compiler whinging that label 'loop10' has no statements

			RPAR88=(IToken)Match(input,RPAR,Follow._RPAR_in_only627); 
			stream_RPAR.Add(RPAR88);



			// AST REWRITE
			// elements:          ONLY, IDENT
			// token labels:      
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (object)adaptor.Nil();
			// 278:2: -> ^( ONLY ( IDENT )+ )
			{
				// ../../../art/parser6/JFilters2.g:278:5: ^( ONLY ( IDENT )+ )
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot(stream_ONLY.NextNode(), root_1);
				// This cannot fire after a successful match, because the first identifier is
				// always added before the loop.
				if (!(stream_IDENT.HasNext))
				{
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

			retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			// Collapses the nil wrapper, so the returned tree is the ONLY node with the
			// identifiers beneath it.
			retval.Tree = adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e) 
		{
		    ReportError(e);
		    Recover(input,e);
			// Callers always receive a tree; on failure it is an error node spanning from the
			// rule's start to the last consumed token.
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		}
		finally 
    	{
        }
		return retval;
	}
	// $ANTLR end "only"

	// $ANTLR start "onlyf"
	// ../../../art/parser6/JFilters2.g:280:1: onlyf : ONLYF LPAR IDENT ( COM IDENT )* RPAR -> ^( ONLYF ( IDENT )+ ) ;
	[GrammarRule("onlyf")]
	private AstParserRuleReturnScope<object, IToken> onlyf()
	{
		// Same shape as nonef, but with the ONLYF keyword: one or more comma-separated identifiers
		// under a single node.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken ONLYF89 = null;
		IToken LPAR90 = null;
		IToken IDENT91 = null;
		IToken COM92 = null;
		IToken IDENT93 = null;
		IToken RPAR94 = null;

		RewriteRuleTokenStream stream_ONLYF = new RewriteRuleTokenStream(adaptor,"token ONLYF");
		RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
		RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
		RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
		RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");

		try 
    	{
			// ../../../art/parser6/JFilters2.g:281:2: ( ONLYF LPAR IDENT ( COM IDENT )* RPAR -> ^( ONLYF ( IDENT )+ ) )
			// ../../../art/parser6/JFilters2.g:281:4: ONLYF LPAR IDENT ( COM IDENT )* RPAR
			{
			ONLYF89=(IToken)Match(input,ONLYF,Follow._ONLYF_in_onlyf644); 
			stream_ONLYF.Add(ONLYF89);

			LPAR90=(IToken)Match(input,LPAR,Follow._LPAR_in_onlyf646); 
			stream_LPAR.Add(LPAR90);

			IDENT91=(IToken)Match(input,IDENT,Follow._IDENT_in_onlyf648); 
			stream_IDENT.Add(IDENT91);

			// ../../../art/parser6/JFilters2.g:281:21: ( COM IDENT )*
			do 
			{
				// Only a comma lookahead continues the identifier list.
				int alt11 = 2;
				int LA11_0 = input.LA(1);

				if ((LA11_0 == COM))
				{
					alt11 = 1;
				}


				switch (alt11) 
				{
				case 1 :
					// ../../../art/parser6/JFilters2.g:281:22: COM IDENT
					{
					COM92=(IToken)Match(input,COM,Follow._COM_in_onlyf651); 
					stream_COM.Add(COM92);

					IDENT93=(IToken)Match(input,IDENT,Follow._IDENT_in_onlyf653); 
					stream_IDENT.Add(IDENT93);

					}
					break;

				default:
					goto loop11;
				}
			} while (true);

			loop11:
				;	// Stops C# compiler whinging that label 'loop11' has no statements

			RPAR94=(IToken)Match(input,RPAR,Follow._RPAR_in_onlyf657); 
			stream_RPAR.Add(RPAR94);



			// AST REWRITE
			// elements:          ONLYF, IDENT
			// token labels:      
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (object)adaptor.Nil();
			// 282:2: -> ^( ONLYF ( IDENT )+ )
			{
				// ../../../art/parser6/JFilters2.g:282:5: ^( ONLYF ( IDENT )+ )
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot(stream_ONLYF.NextNode(), root_1);
				// This cannot fire after a successful match, because the first identifier is
				// always added before the loop.
				if (!(stream_IDENT.HasNext))
				{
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

			retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			// Collapses the nil wrapper, so the returned tree is the ONLYF node.
			retval.Tree = adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e) 
		{
		    ReportError(e);
		    Recover(input,e);
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		}
		finally 
    	{
        }
		return retval;
	}
	// $ANTLR end "onlyf"

	// $ANTLR start "more"
	// ../../../art/parser6/JFilters2.g:284:1: more : MORE LPAR IDENT COM IDENT RPAR -> ^( MORE IDENT IDENT ) ;
	[GrammarRule("more")]
	private AstParserRuleReturnScope<object, IToken> more()
	{
		// A comparison rule that takes exactly two identifiers. There is no loop, so one
		// identifier or three fail at the COM or RPAR match.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken MORE95 = null;
		IToken LPAR96 = null;
		IToken IDENT97 = null;
		IToken COM98 = null;
		IToken IDENT99 = null;
		IToken RPAR100 = null;

		RewriteRuleTokenStream stream_MORE = new RewriteRuleTokenStream(adaptor,"token MORE");
		RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
		RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
		RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
		RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");

		try 
    	{
			// ../../../art/parser6/JFilters2.g:285:2: ( MORE LPAR IDENT COM IDENT RPAR -> ^( MORE IDENT IDENT ) )
			// ../../../art/parser6/JFilters2.g:285:4: MORE LPAR IDENT COM IDENT RPAR
			{
			MORE95=(IToken)Match(input,MORE,Follow._MORE_in_more674); 
			stream_MORE.Add(MORE95);

			LPAR96=(IToken)Match(input,LPAR,Follow._LPAR_in_more676); 
			stream_LPAR.Add(LPAR96);

			IDENT97=(IToken)Match(input,IDENT,Follow._IDENT_in_more678); 
			stream_IDENT.Add(IDENT97);

			// The single comma is mandatory. "(a)" fails here because it finds RPAR instead of
			// COM.
			COM98=(IToken)Match(input,COM,Follow._COM_in_more680); 
			stream_COM.Add(COM98);

			IDENT99=(IToken)Match(input,IDENT,Follow._IDENT_in_more682); 
			stream_IDENT.Add(IDENT99);

			// A third identifier, as in "(a, b, c)", fails here because a comma is found where the
			// closing parenthesis is expected.
			RPAR100=(IToken)Match(input,RPAR,Follow._RPAR_in_more684); 
			stream_RPAR.Add(RPAR100);



			// AST REWRITE
			// elements:          IDENT, IDENT, MORE
			// token labels:      
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (object)adaptor.Nil();
			// 286:2: -> ^( MORE IDENT IDENT )
			{
				// ../../../art/parser6/JFilters2.g:286:5: ^( MORE IDENT IDENT )
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot(stream_MORE.NextNode(), root_1);
				// The two NextNode calls take identifiers in source order, so the first operand is
				// always the first child. Swapping these calls would reverse the comparison seen
				// by later stages.
				adaptor.AddChild(root_1, stream_IDENT.NextNode());
				adaptor.AddChild(root_1, stream_IDENT.NextNode());

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			// Collapses the nil wrapper, so the returned tree is the MORE node with exactly two
			// children.
			retval.Tree = adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e) 
		{
		    ReportError(e);
		    Recover(input,e);
			// On failure the tree is an error node, and it does not have two identifier children.
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		}
		finally 
    	{
        }
		return retval;
	}
	// $ANTLR end "more"

	// $ANTLR start "moref"
	// ../../../art/parser6/JFilters2.g:288:1: moref : MOREF LPAR IDENT COM IDENT RPAR -> ^( MOREF IDENT IDENT ) ;
	[GrammarRule("moref")]
	private AstParserRuleReturnScope<object, IToken> moref()
	{
		// Same two-operand shape as more, with the MOREF keyword as the parent.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken MOREF101 = null;
		IToken LPAR102 = null;
		IToken IDENT103 = null;
		IToken COM104 = null;
		IToken IDENT105 = null;
		IToken RPAR106 = null;

		RewriteRuleTokenStream stream_MOREF = new RewriteRuleTokenStream(adaptor,"token MOREF");
		RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
		RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
		RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
		RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");

		try 
    	{
			// ../../../art/parser6/JFilters2.g:289:2: ( MOREF LPAR IDENT COM IDENT RPAR -> ^( MOREF IDENT IDENT ) )
			// ../../../art/parser6/JFilters2.g:289:4: MOREF LPAR IDENT COM IDENT RPAR
			{
			MOREF101=(IToken)Match(input,MOREF,Follow._MOREF_in_moref702); 
			stream_MOREF.Add(MOREF101);

			LPAR102=(IToken)Match(input,LPAR,Follow._LPAR_in_moref704); 
			stream_LPAR.Add(LPAR102);

			IDENT103=(IToken)Match(input,IDENT,Follow._IDENT_in_moref706); 
			stream_IDENT.Add(IDENT103);

			COM104=(IToken)Match(input,COM,Follow._COM_in_moref708); 
			stream_COM.Add(COM104);

			IDENT105=(IToken)Match(input,IDENT,Follow._IDENT_in_moref710); 
			stream_IDENT.Add(IDENT105);

			// The closing parenthesis enforces the two-operand limit.
			RPAR106=(IToken)Match(input,RPAR,Follow._RPAR_in_moref712); 
			stream_RPAR.Add(RPAR106);



			// AST REWRITE
			// elements:          IDENT, IDENT, MOREF
			// token labels:      
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (object)adaptor.Nil();
			// 290:2: -> ^( MOREF IDENT IDENT )
			{
				// ../../../art/parser6/JFilters2.g:290:5: ^( MOREF IDENT IDENT )
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot(stream_MOREF.NextNode(), root_1);
				// The order of these calls fixes which operand is the left one: the first
				// identifier in the source becomes the first child.
				adaptor.AddChild(root_1, stream_IDENT.NextNode());
				adaptor.AddChild(root_1, stream_IDENT.NextNode());

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			retval.Tree = adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e) 
		{
		    ReportError(e);
		    Recover(input,e);
			// On failure the tree is an error node spanning from the rule's start to the last
			// consumed token.
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		}
		finally 
    	{
        }
		return retval;
	}
	// $ANTLR end "moref"

	// $ANTLR start "moreeq"
	// ../../../art/parser6/JFilters2.g:292:1: moreeq : MOREEQ LPAR IDENT COM IDENT RPAR -> ^( MOREEQ IDENT IDENT ) ;
	[GrammarRule("moreeq")]
	private AstParserRuleReturnScope<object, IToken> moreeq()
	{
		// Same two-operand shape as more, with the MOREEQ keyword as the parent.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken MOREEQ107 = null;
		IToken LPAR108 = null;
		IToken IDENT109 = null;
		IToken COM110 = null;
		IToken IDENT111 = null;
		IToken RPAR112 = null;

		RewriteRuleTokenStream stream_MOREEQ = new RewriteRuleTokenStream(adaptor,"token MOREEQ");
		RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
		RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
		RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
		RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");

		try 
    	{
			// ../../../art/parser6/JFilters2.g:293:2: ( MOREEQ LPAR IDENT COM IDENT RPAR -> ^( MOREEQ IDENT IDENT ) )
			// ../../../art/parser6/JFilters2.g:293:4: MOREEQ LPAR IDENT COM IDENT RPAR
			{
			MOREEQ107=(IToken)Match(input,MOREEQ,Follow._MOREEQ_in_moreeq730); 
			stream_MOREEQ.Add(MOREEQ107);

			LPAR108=(IToken)Match(input,LPAR,Follow._LPAR_in_moreeq732); 
			stream_LPAR.Add(LPAR108);

			IDENT109=(IToken)Match(input,IDENT,Follow._IDENT_in_moreeq734); 
			stream_IDENT.Add(IDENT109);

			COM110=(IToken)Match(input,COM,Follow._COM_in_moreeq736); 
			stream_COM.Add(COM110);

			IDENT111=(IToken)Match(input,IDENT,Follow._IDENT_in_moreeq738); 
			stream_IDENT.Add(IDENT111);

			// The closing parenthesis enforces the two-operand limit.
			RPAR112=(IToken)Match(input,RPAR,Follow._RPAR_in_moreeq740); 
			stream_RPAR.Add(RPAR112);



			// AST REWRITE
			// elements:          IDENT, MOREEQ, IDENT
			// token labels:      
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (object)adaptor.Nil();
			// 294:2: -> ^( MOREEQ IDENT IDENT )
			{
				// ../../../art/parser6/JFilters2.g:294:5: ^( MOREEQ IDENT IDENT )
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot(stream_MOREEQ.NextNode(), root_1);
				// The left operand comes first and the right operand second, in the same order as
				// the source text.
				adaptor.AddChild(root_1, stream_IDENT.NextNode());
				adaptor.AddChild(root_1, stream_IDENT.NextNode());

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			retval.Tree = adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e) 
		{
		    ReportError(e);
		    Recover(input,e);
			// On failure the tree is an error node spanning from the rule's start to the last
			// consumed token, and parsing continues after recovery.
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		}
		finally 
    	{
        }
		return retval;
	}
	// $ANTLR end "moreeq"

	// $ANTLR start "moreeqf"
	// moreeqf : MOREEQF LPAR IDENT COM IDENT RPAR -> ^( MOREEQF IDENT IDENT ) ;
	[GrammarRule("moreeqf")]
	private AstParserRuleReturnScope<object, IToken> moreeqf()
	{
		// Same two-operand shape as more, with the MOREEQF keyword as the parent.
		AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
		retval.Start = input.LT(1);

		object root_0 = null;

		IToken MOREEQF113 = null;
		IToken LPAR114 = null;
		IToken IDENT115 = null;
		IToken COM116 = null;
		IToken IDENT117 = null;
		IToken RPAR118 = null;

		RewriteRuleTokenStream stream_MOREEQF = new RewriteRuleTokenStream(adaptor,"token MOREEQF");
		RewriteRuleTokenStream stream_LPAR = new RewriteRuleTokenStream(adaptor,"token LPAR");
		RewriteRuleTokenStream stream_IDENT = new RewriteRuleTokenStream(adaptor,"token IDENT");
		RewriteRuleTokenStream stream_COM = new RewriteRuleTokenStream(adaptor,"token COM");
		RewriteRuleTokenStream stream_RPAR = new RewriteRuleTokenStream(adaptor,"token RPAR");

		try 
    	{
			{
			MOREEQF113=(IToken)Match(input,MOREEQF,Follow._MOREEQF_in_moreeqf758); 
			stream_MOREEQF.Add(MOREEQF113);

			LPAR114=(IToken)Match(input,LPAR,Follow._LPAR_in_moreeqf760); 
			stream_LPAR.Add(LPAR114);

			IDENT115=(IToken)Match(input,IDENT,Follow._IDENT_in_moreeqf762); 
			stream_IDENT.Add(IDENT115);

			COM116=(IToken)Match(input,COM,Follow._COM_in_moreeqf764); 
			stream_COM.Add(COM116);

			IDENT117=(IToken)Match(input,IDENT,Follow._IDENT_in_moreeqf766); 
			stream_IDENT.Add(IDENT117);

			// The closing parenthesis enforces the two-operand limit.
			RPAR118=(IToken)Match(input,RPAR,Follow._RPAR_in_moreeqf768); 
			stream_RPAR.Add(RPAR118);



			// AST REWRITE
			// elements:          IDENT, IDENT, MOREEQF
			// token labels:      
			// rule labels:       retval
			// token list labels: 
			// rule list labels:  
			// wildcard labels: 
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (object)adaptor.Nil();
			// -> ^( MOREEQF IDENT IDENT )
			{
				{
				object root_1 = (object)adaptor.Nil();
				root_1 = (object)adaptor.BecomeRoot(stream_MOREEQF.NextNode(), root_1);
				// The left operand comes first and the right operand second, in the same order as
				// the source text.
				adaptor.AddChild(root_1, stream_IDENT.NextNode());
				adaptor.AddChild(root_1, stream_IDENT.NextNode());

				adaptor.AddChild(root_0, root_1);
				}

			}

			retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			retval.Tree = adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

		}
		catch (RecognitionException e) 
		{
		    ReportError(e);
		    Recover(input,e);
			// On failure the tree is an error node spanning from the rule's start to the last
			// consumed token, and parsing continues after recovery.
			retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
		}
		finally 
    	{
        }
		return retval;
	}
	// $ANTLR end "moreeqf"
	 
}
}
