namespace Aldetix.Hoi3.Art.Filters2 {
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;
using Antlr.Runtime.Tree;

[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.2")]
public partial class Filters2Parser : Parser
{
    public const int EOF = -1;
    public const int AND = 4;
    public const int COM = 5;
    public const int FORM = 6;
    public const int FORMATION = 7;
    public const int IDENT = 8;
    public const int INT = 9;
    public const int LEAST = 10;
    public const int LEASTEQ = 11;
    public const int LEASTEQF = 12;
    public const int LEASTF = 13;
    public const int LPAR = 14;
    public const int MAX = 15;
    public const int MAXF = 16;
    public const int MIN = 17;
    public const int MINF = 18;
    public const int MORE = 19;
    public const int MOREEQ = 20;
    public const int MOREEQF = 21;
    public const int MOREF = 22;
    public const int MOST = 23;
    public const int MOSTEQ = 24;
    public const int MOSTEQF = 25;
    public const int MOSTF = 26;
    public const int NONE = 27;
    public const int NONEF = 28;
    public const int NOT = 29;
    public const int ONE = 30;
    public const int ONEF = 31;
    public const int ONLY = 32;
    public const int ONLYF = 33;
    public const int OR = 34;
    public const int RPAR = 35;
    public const int SIZE = 36;
    public const int SIZEF = 37;
    public const int WS = 38;

    private ITreeAdaptor adaptor;

    public Filters2Parser(ITokenStream input)
        : this(input, new RecognizerSharedState())
    {
    }

    private List<string> errors = new List<string>();

    public Filters2Parser(ITokenStream input, RecognizerSharedState state)
        : base(input, state)
    {
        TreeAdaptor = new CommonTreeAdaptor();
    }

    internal static readonly string[] tokenNames = new string[] {
        "<invalid>", "<EOR>", "<DOWN>", "<UP>", "AND", "COM", "FORM", "FORMATION", "IDENT", "INT", "LEAST", "LEASTEQ", "LEASTEQF", "LEASTF", "LPAR", "MAX", "MAXF", "MIN", "MINF", "MORE", "MOREEQ", "MOREEQF", "MOREF", "MOST", "MOSTEQ", "MOSTEQF", "MOSTF", "NONE", "NONEF", "NOT", "ONE", "ONEF", "ONLY", "ONLYF", "OR", "RPAR", "SIZE", "SIZEF", "WS"
    };

    public ITreeAdaptor TreeAdaptor
    {
        get
        {
            return adaptor;
        }
        set
        {
            adaptor = value;
        }
    }

    public override string[] TokenNames { get { return tokenNames; } }
    public override string GrammarFileName { get { return "f:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g"; } }

    // $ANTLR start "expression"
    [GrammarRule("expression")]
    public AstParserRuleReturnScope<object, IToken> expression()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken EOF2 = null;
        AstParserRuleReturnScope<object, IToken> andexpression1 = default(AstParserRuleReturnScope<object, IToken>);

        object EOF2_tree=null;
        RewriteRuleTokenStream stream_EOF = new RewriteRuleTokenStream(adaptor, "token EOF");
        RewriteRuleSubtreeStream stream_andexpression = new RewriteRuleSubtreeStream(adaptor, "rule andexpression");
        try
        {
            // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:35:2: ( andexpression EOF -> andexpression )
            // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:35:2: andexpression EOF
            {
            	PushFollow(Follow._andexpression_in_expression45);
            	andexpression1 = andexpression();
            	PopFollow();

            	stream_andexpression.Add(andexpression1.Tree);
            	EOF2=(IToken)Match(input,EOF,Follow._EOF_in_expression47);  
            	stream_EOF.Add(EOF2);



            	// AST REWRITE
            	// elements:          andexpression
            	// token labels:      
            	// rule labels:       retval
            	// token list labels: 
            	// rule list labels:  
            	// wildcard labels: 
            	retval.Tree = root_0;
            	RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

            	root_0 = (object)adaptor.Nil();
            	// 35:2: -> andexpression
            	{
            	    adaptor.AddChild(root_0, stream_andexpression.NextTree());

            	}


            	retval.Tree = root_0;
            }

            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
        catch (RecognitionException e) {
        	ReportError(e);
        	Recover(input,e);
        	retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        }
        finally
        {
        }
        return retval;
    }
    // $ANTLR end "expression"

    // $ANTLR start "andexpression"
    [GrammarRule("andexpression")]
    private AstParserRuleReturnScope<object, IToken> andexpression()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken AND4 = null;
        AstParserRuleReturnScope<object, IToken> orexpression3 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> orexpression5 = default(AstParserRuleReturnScope<object, IToken>);

        object AND4_tree=null;

        try
        {
            // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:38:2: ( orexpression ( AND ^ orexpression )* )
            // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:38:2: orexpression ( AND ^ orexpression )*
            {
            	root_0 = (object)adaptor.Nil();

            	PushFollow(Follow._orexpression_in_andexpression61);
            	orexpression3 = orexpression();
            	PopFollow();

            	adaptor.AddChild(root_0, orexpression3.Tree);
            	// F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:38:15: ( AND ^ orexpression )*
            	do
            	{
            	    int alt1 = 2;
            	    int LA1_0 = input.LA(1);

            	    if ( (LA1_0 == AND) )
            	    {
            	        alt1 = 1;
            	    }


            	    switch (alt1) 
            		{
            			case 1 :
            			    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:38:17: AND ^ orexpression
            			    {
            			    	AND4=(IToken)Match(input,AND,Follow._AND_in_andexpression64); 
            			    		AND4_tree = (object)adaptor.Create(AND4);
            			    		root_0 = (object)adaptor.BecomeRoot(AND4_tree, root_0);


            			    	PushFollow(Follow._orexpression_in_andexpression67);
            			    	orexpression5 = orexpression();
            			    	PopFollow();

            			    	adaptor.AddChild(root_0, orexpression5.Tree);

            			    }
            			    break;

            			default:
            			    goto loop1;
            	    }
            	} while (true);

            	loop1:
            		;	// Stops C# compiler whinging that label 'loop1' has no statements



            }

            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
        catch (RecognitionException e) {
        	ReportError(e);
        	Recover(input,e);
        	retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        }
        finally
        {
        }
        return retval;
    }
    // $ANTLR end "andexpression"

    // $ANTLR start "orexpression"
    [GrammarRule("orexpression")]
    private AstParserRuleReturnScope<object, IToken> orexpression()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken OR7 = null;
        AstParserRuleReturnScope<object, IToken> notexpression6 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> notexpression8 = default(AstParserRuleReturnScope<object, IToken>);

        object OR7_tree=null;

        try
        {
            // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:39:2: ( notexpression ( OR ^ notexpression )* )
            // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:39:2: notexpression ( OR ^ notexpression )*
            {
            	root_0 = (object)adaptor.Nil();

            	PushFollow(Follow._notexpression_in_orexpression79);
            	notexpression6 = notexpression();
            	PopFollow();

            	adaptor.AddChild(root_0, notexpression6.Tree);
            	// F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:39:16: ( OR ^ notexpression )*
            	do
            	{
            	    int alt2 = 2;
            	    int LA2_0 = input.LA(1);

            	    if ( (LA2_0 == OR) )
            	    {
            	        alt2 = 1;
            	    }


            	    switch (alt2) 
            		{
            			case 1 :
            			    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:39:18: OR ^ notexpression
            			    {
            			    	OR7=(IToken)Match(input,OR,Follow._OR_in_orexpression82); 
            			    		OR7_tree = (object)adaptor.Create(OR7);
            			    		root_0 = (object)adaptor.BecomeRoot(OR7_tree, root_0);


            			    	PushFollow(Follow._notexpression_in_orexpression85);
            			    	notexpression8 = notexpression();
            			    	PopFollow();

            			    	adaptor.AddChild(root_0, notexpression8.Tree);

            			    }
            			    break;

            			default:
            			    goto loop2;
            	    }
            	} while (true);

            	loop2:
            		;	// Stops C# compiler whinging that label 'loop2' has no statements



            }

            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
        catch (RecognitionException e) {
        	ReportError(e);
        	Recover(input,e);
        	retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        }
        finally
        {
        }
        return retval;
    }
    // $ANTLR end "orexpression"

    // $ANTLR start "notexpression"
    [GrammarRule("notexpression")]
    private AstParserRuleReturnScope<object, IToken> notexpression()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken NOT9 = null;
        AstParserRuleReturnScope<object, IToken> atom10 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> atom11 = default(AstParserRuleReturnScope<object, IToken>);

        object NOT9_tree=null;

        try
        {
            // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:42:2: ( NOT ^ atom | atom )
            int alt3 = 2;
            int LA3_0 = input.LA(1);

            if ( (LA3_0 == NOT) )
            {
                alt3 = 1;
            }
            else if ( (LA3_0 == FORM || (LA3_0 >= LEAST && LA3_0 <= NONEF) || (LA3_0 >= ONE && LA3_0 <= ONLYF) || (LA3_0 >= SIZE && LA3_0 <= SIZEF)) )
            {
                alt3 = 2;
            }
            else 
            {
                NoViableAltException nvae_d3s0 =
                    new NoViableAltException("", 3, 0, input, 1);

                throw nvae_d3s0;
            }
            switch (alt3) 
            {
                case 1 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:42:2: NOT ^ atom
                    {
                    	root_0 = (object)adaptor.Nil();

                    	NOT9=(IToken)Match(input,NOT,Follow._NOT_in_notexpression100); 
                    		NOT9_tree = (object)adaptor.Create(NOT9);
                    		root_0 = (object)adaptor.BecomeRoot(NOT9_tree, root_0);


                    	PushFollow(Follow._atom_in_notexpression103);
                    	atom10 = atom();
                    	PopFollow();

                    	adaptor.AddChild(root_0, atom10.Tree);

                    }
                    break;
                case 2 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:43:2: atom
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._atom_in_notexpression107);
                    	atom11 = atom();
                    	PopFollow();

                    	adaptor.AddChild(root_0, atom11.Tree);

                    }
                    break;

            }
            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
        catch (RecognitionException e) {
        	ReportError(e);
        	Recover(input,e);
        	retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        }
        finally
        {
        }
        return retval;
    }
    // $ANTLR end "notexpression"

    // $ANTLR start "atom"
    [GrammarRule("atom")]
    private AstParserRuleReturnScope<object, IToken> atom()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        IToken LPAR13 = null;
        IToken RPAR15 = null;
        AstParserRuleReturnScope<object, IToken> cmd12 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> andexpression14 = default(AstParserRuleReturnScope<object, IToken>);

        object LPAR13_tree=null;
        object RPAR15_tree=null;

        try
        {
            // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:46:2: ( cmd | LPAR ! andexpression RPAR !)
            int alt4 = 2;
            int LA4_0 = input.LA(1);

            if ( (LA4_0 == FORM || (LA4_0 >= LEAST && LA4_0 <= LEASTF) || (LA4_0 >= MAX && LA4_0 <= NONEF) || (LA4_0 >= ONE && LA4_0 <= ONLYF) || (LA4_0 >= SIZE && LA4_0 <= SIZEF)) )
            {
                alt4 = 1;
            }
            else if ( (LA4_0 == LPAR) )
            {
                alt4 = 2;
            }
            else 
            {
                NoViableAltException nvae_d4s0 =
                    new NoViableAltException("", 4, 0, input, 1);

                throw nvae_d4s0;
            }
            switch (alt4) 
            {
                case 1 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:46:2: cmd
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._cmd_in_atom118);
                    	cmd12 = cmd();
                    	PopFollow();

                    	adaptor.AddChild(root_0, cmd12.Tree);

                    }
                    break;
                case 2 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:48:2: LPAR ! andexpression RPAR !
                    {
                    	root_0 = (object)adaptor.Nil();

                    	LPAR13=(IToken)Match(input,LPAR,Follow._LPAR_in_atom122); 

                    	PushFollow(Follow._andexpression_in_atom125);
                    	andexpression14 = andexpression();
                    	PopFollow();

                    	adaptor.AddChild(root_0, andexpression14.Tree);
                    	RPAR15=(IToken)Match(input,RPAR,Follow._RPAR_in_atom127); 

                    }
                    break;

            }
            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
        catch (RecognitionException e) {
        	ReportError(e);
        	Recover(input,e);
        	retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        }
        finally
        {
        }
        return retval;
    }
    // $ANTLR end "atom"

    // $ANTLR start "cmd"
    [GrammarRule("cmd")]
    private AstParserRuleReturnScope<object, IToken> cmd()
    {
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        retval.Start = input.LT(1);

        object root_0 = null;

        AstParserRuleReturnScope<object, IToken> form16 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> size17 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> sizef18 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> min19 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> minf20 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> max21 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> maxf22 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> one23 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> onef24 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> none25 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> nonef26 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> only27 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> onlyf28 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> more29 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> moref30 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> moreeq31 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> moreeqf32 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> most33 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> mostf34 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> mosteq35 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> mosteqf36 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> least37 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> leastf38 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> leasteq39 = default(AstParserRuleReturnScope<object, IToken>);
        AstParserRuleReturnScope<object, IToken> leasteqf40 = default(AstParserRuleReturnScope<object, IToken>);

        try
        {
            // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:52:2: ( form | size | sizef | min | minf | max | maxf | one | onef | none | nonef | only | onlyf | more | moref | moreeq | moreeqf | most | mostf | mosteq | mosteqf | least | leastf | leasteq | leasteqf )
            int alt5 = 25;
            switch ( input.LA(1) ) 
            {
            case FORM:
            	{
                alt5 = 1;
                }
                break;
            case SIZE:
            	{
                alt5 = 2;
                }
                break;
            case SIZEF:
            	{
                alt5 = 3;
                }
                break;
            case MIN:
            	{
                alt5 = 4;
                }
                break;
            case MINF:
            	{
                alt5 = 5;
                }
                break;
            case MAX:
            	{
                alt5 = 6;
                }
                break;
            case MAXF:
            	{
                alt5 = 7;
                }
                break;
            case ONE:
            	{
                alt5 = 8;
                }
                break;
            case ONEF:
            	{
                alt5 = 9;
                }
                break;
            case NONE:
            	{
                alt5 = 10;
                }
                break;
            case NONEF:
            	{
                alt5 = 11;
                }
                break;
            case ONLY:
            	{
                alt5 = 12;
                }
                break;
            case ONLYF:
            	{
                alt5 = 13;
                }
                break;
            case MORE:
            	{
                alt5 = 14;
                }
                break;
            case MOREF:
            	{
                alt5 = 15;
                }
                break;
            case MOREEQ:
            	{
                alt5 = 16;
                }
                break;
            case MOREEQF:
            	{
                alt5 = 17;
                }
                break;
            case MOST:
            	{
                alt5 = 18;
                }
                break;
            case MOSTF:
            	{
                alt5 = 19;
                }
                break;
            case MOSTEQ:
            	{
                alt5 = 20;
                }
                break;
            case MOSTEQF:
            	{
                alt5 = 21;
                }
                break;
            case LEAST:
            	{
                alt5 = 22;
                }
                break;
            case LEASTF:
            	{
                alt5 = 23;
                }
                break;
            case LEASTEQ:
            	{
                alt5 = 24;
                }
                break;
            case LEASTEQF:
            	{
                alt5 = 25;
                }
                break;
            	default:
            	    NoViableAltException nvae_d5s0 =
            	        new NoViableAltException("", 5, 0, input, 1);

            	    throw nvae_d5s0;
            }

            switch (alt5) 
            {
                case 1 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:52:2: form
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._form_in_cmd139);
                    	form16 = form();
                    	PopFollow();

                    	adaptor.AddChild(root_0, form16.Tree);

                    }
                    break;
                case 2 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:53:2: size
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._size_in_cmd143);
                    	size17 = size();
                    	PopFollow();

                    	adaptor.AddChild(root_0, size17.Tree);

                    }
                    break;
                case 3 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:54:2: sizef
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._sizef_in_cmd147);
                    	sizef18 = sizef();
                    	PopFollow();

                    	adaptor.AddChild(root_0, sizef18.Tree);

                    }
                    break;
                case 4 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:55:2: min
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._min_in_cmd151);
                    	min19 = min();
                    	PopFollow();

                    	adaptor.AddChild(root_0, min19.Tree);

                    }
                    break;
                case 5 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:56:2: minf
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._minf_in_cmd155);
                    	minf20 = minf();
                    	PopFollow();

                    	adaptor.AddChild(root_0, minf20.Tree);

                    }
                    break;
                case 6 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:57:2: max
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._max_in_cmd159);
                    	max21 = max();
                    	PopFollow();

                    	adaptor.AddChild(root_0, max21.Tree);

                    }
                    break;
                case 7 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:58:2: maxf
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._maxf_in_cmd163);
                    	maxf22 = maxf();
                    	PopFollow();

                    	adaptor.AddChild(root_0, maxf22.Tree);

                    }
                    break;
                case 8 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:59:2: one
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._one_in_cmd167);
                    	one23 = one();
                    	PopFollow();

                    	adaptor.AddChild(root_0, one23.Tree);

                    }
                    break;
                case 9 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:60:2: onef
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._onef_in_cmd171);
                    	onef24 = onef();
                    	PopFollow();

                    	adaptor.AddChild(root_0, onef24.Tree);

                    }
                    break;
                case 10 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:61:2: none
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._none_in_cmd175);
                    	none25 = none();
                    	PopFollow();

                    	adaptor.AddChild(root_0, none25.Tree);

                    }
                    break;
                case 11 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:62:2: nonef
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._nonef_in_cmd179);
                    	nonef26 = nonef();
                    	PopFollow();

                    	adaptor.AddChild(root_0, nonef26.Tree);

                    }
                    break;
                case 12 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:63:2: only
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._only_in_cmd183);
                    	only27 = only();
                    	PopFollow();

                    	adaptor.AddChild(root_0, only27.Tree);

                    }
                    break;
                case 13 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:64:2: onlyf
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._onlyf_in_cmd187);
                    	onlyf28 = onlyf();
                    	PopFollow();

                    	adaptor.AddChild(root_0, onlyf28.Tree);

                    }
                    break;
                case 14 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:65:2: more
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._more_in_cmd191);
                    	more29 = more();
                    	PopFollow();

                    	adaptor.AddChild(root_0, more29.Tree);

                    }
                    break;
                case 15 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:66:2: moref
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._moref_in_cmd195);
                    	moref30 = moref();
                    	PopFollow();

                    	adaptor.AddChild(root_0, moref30.Tree);

                    }
                    break;
                case 16 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:67:2: moreeq
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._moreeq_in_cmd199);
                    	moreeq31 = moreeq();
                    	PopFollow();

                    	adaptor.AddChild(root_0, moreeq31.Tree);

                    }
                    break;
                case 17 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:68:2: moreeqf
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._moreeqf_in_cmd203);
                    	moreeqf32 = moreeqf();
                    	PopFollow();

                    	adaptor.AddChild(root_0, moreeqf32.Tree);

                    }
                    break;
                case 18 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:69:2: most
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._most_in_cmd207);
                    	most33 = most();
                    	PopFollow();

                    	adaptor.AddChild(root_0, most33.Tree);

                    }
                    break;
                case 19 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:70:2: mostf
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._mostf_in_cmd211);
                    	mostf34 = mostf();
                    	PopFollow();

                    	adaptor.AddChild(root_0, mostf34.Tree);

                    }
                    break;
                case 20 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:71:2: mosteq
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._mosteq_in_cmd215);
                    	mosteq35 = mosteq();
                    	PopFollow();

                    	adaptor.AddChild(root_0, mosteq35.Tree);

                    }
                    break;
                case 21 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:72:2: mosteqf
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._mosteqf_in_cmd219);
                    	mosteqf36 = mosteqf();
                    	PopFollow();

                    	adaptor.AddChild(root_0, mosteqf36.Tree);

                    }
                    break;
                case 22 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:73:2: least
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._least_in_cmd223);
                    	least37 = least();
                    	PopFollow();

                    	adaptor.AddChild(root_0, least37.Tree);

                    }
                    break;
                case 23 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:74:2: leastf
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._leastf_in_cmd227);
                    	leastf38 = leastf();
                    	PopFollow();

                    	adaptor.AddChild(root_0, leastf38.Tree);

                    }
                    break;
                case 24 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:75:2: leasteq
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._leasteq_in_cmd231);
                    	leasteq39 = leasteq();
                    	PopFollow();

                    	adaptor.AddChild(root_0, leasteq39.Tree);

                    }
                    break;
                case 25 :
                    // F:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g:76:2: leasteqf
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._leasteqf_in_cmd235);
                    	leasteqf40 = leasteqf();
                    	PopFollow();

                    	adaptor.AddChild(root_0, leasteqf40.Tree);

                    }
                    break;

            }
            retval.Stop = input.LT(-1);

            	retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            	adaptor.SetTokenBoundaries(retval.Tree, retval.Start, retval.Stop);

        }
        catch (RecognitionException e) {
        	ReportError(e);
        	Recover(input,e);
        	retval.Tree = adaptor.ErrorNode(input, retval.Start, input.LT(-1), e);
        }
        finally
        {
        }
        return retval;
    }
    // $ANTLR end "cmd"

}
}
