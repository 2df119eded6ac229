using System.Collections.Generic;
using Antlr.Runtime;

namespace Aldetix.Hoi3.Art.Filters2
{
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.2")]

		public class Filters2Lexer : Lexer {
    public const int EOF = -1;
    public const int AND=4;
    public const int COM=5;
    public const int FORM=6;
    public const int FORMATION=7;
    public const int IDENT=8;
    public const int INT=9;
    public const int LEAST=10;
    public const int LEASTEQ=11;
    public const int LEASTEQF=12;
    public const int LEASTF=13;
    public const int LPAR=14;
    public const int MAX=15;
    public const int MAXF=16;
    public const int MIN=17;
    public const int MINF=18;
    public const int MORE=19;
    public const int MOREEQ=20;
    public const int MOREEQF=21;
    public const int MOREF=22;
    public const int MOST=23;
    public const int MOSTEQ=24;
    public const int MOSTEQF=25;
    public const int MOSTF=26;
    public const int NONE=27;
    public const int NONEF=28;
    public const int NOT=29;
    public const int ONE=30;
    public const int ONEF=31;
    public const int ONLY=32;
    public const int ONLYF=33;
    public const int OR=34;
    public const int RPAR=35;
    public const int SIZE=36;
    public const int SIZEF=37;
    public const int WS=38;

    private List<string> errors = new List<string>(); 

    public Filters2Lexer()
		{
		} 
    public Filters2Lexer(ICharStream input )
        : this(input, new RecognizerSharedState()) {
    }
    public Filters2Lexer(ICharStream input, RecognizerSharedState state)
        : base(input, state) {


    }
    public override string GrammarFileName { get { return "f:\\Dropbox\\git\\Hoi3\\Art\\src\\Filters2\\Antlr\\Filters2.g"; } }

    // $ANTLR start "FORM"
    [GrammarRule("FORM")]
    private void mFORM()
    {
        int _type = FORM;
        int _channel = DefaultTokenChannel;
        // Filters2.g:30:2: ( 'form' )
        // Filters2.g:30:4: 'form'
        {
            Match("form"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "FORM"

    // $ANTLR start "SIZE"
    [GrammarRule("SIZE")]
    private void mSIZE()
    {
        int _type = SIZE;
        int _channel = DefaultTokenChannel;
        // Filters2.g:31:2: ( 'size' )
        // Filters2.g:31:4: 'size'
        {
            Match("size"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "SIZE"

    // $ANTLR start "SIZEF"
    [GrammarRule("SIZEF")]
    private void mSIZEF()
    {
        int _type = SIZEF;
        int _channel = DefaultTokenChannel;
        // Filters2.g:32:2: ( 'sizef' )
        // Filters2.g:32:4: 'sizef'
        {
            Match("sizef"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "SIZEF"

    // $ANTLR start "MIN"
    [GrammarRule("MIN")]
    private void mMIN()
    {
        int _type = MIN;
        int _channel = DefaultTokenChannel;
        // Filters2.g:33:2: ( 'min' )
        // Filters2.g:33:4: 'min'
        {
            Match("min"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "MIN"

    // $ANTLR start "MINF"
    [GrammarRule("MINF")]
    private void mMINF()
    {
        int _type = MINF;
        int _channel = DefaultTokenChannel;
        // Filters2.g:34:2: ( 'minf' )
        // Filters2.g:34:4: 'minf'
        {
            Match("minf"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "MINF"

    // $ANTLR start "MAX"
    [GrammarRule("MAX")]
    private void mMAX()
    {
        int _type = MAX;
        int _channel = DefaultTokenChannel;
        // Filters2.g:35:2: ( 'max' )
        // Filters2.g:35:4: 'max'
        {
            Match("max"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "MAX"

    // $ANTLR start "MAXF"
    [GrammarRule("MAXF")]
    private void mMAXF()
    {
        int _type = MAXF;
        int _channel = DefaultTokenChannel;
        // Filters2.g:36:2: ( 'maxf' )
        // Filters2.g:36:4: 'maxf'
        {
            Match("maxf"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "MAXF"

    // $ANTLR start "ONE"
    [GrammarRule("ONE")]
    private void mONE()
    {
        int _type = ONE;
        int _channel = DefaultTokenChannel;
        // Filters2.g:37:2: ( 'one' )
        // Filters2.g:37:4: 'one'
        {
            Match("one"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "ONE"

    // $ANTLR start "ONEF"
    [GrammarRule("ONEF")]
    private void mONEF()
    {
        int _type = ONEF;
        int _channel = DefaultTokenChannel;
        // Filters2.g:38:2: ( 'onef' )
        // Filters2.g:38:4: 'onef'
        {
            Match("onef"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "ONEF"

    // $ANTLR start "NONE"
    [GrammarRule("NONE")]
    private void mNONE()
    {
        int _type = NONE;
        int _channel = DefaultTokenChannel;
        // Filters2.g:39:2: ( 'none' )
        // Filters2.g:39:4: 'none'
        {
            Match("none"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "NONE"

    // $ANTLR start "NONEF"
    [GrammarRule("NONEF")]
    private void mNONEF()
    {
        int _type = NONEF;
        int _channel = DefaultTokenChannel;
        // Filters2.g:40:2: ( 'nonef' )
        // Filters2.g:40:4: 'nonef'
        {
            Match("nonef"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "NONEF"

    // $ANTLR start "ONLY"
    [GrammarRule("ONLY")]
    private void mONLY()
    {
        int _type = ONLY;
        int _channel = DefaultTokenChannel;
        // Filters2.g:41:2: ( 'only' )
        // Filters2.g:41:4: 'only'
        {
            Match("only"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "ONLY"

    // $ANTLR start "ONLYF"
    [GrammarRule("ONLYF")]
    private void mONLYF()
    {
        int _type = ONLYF;
        int _channel = DefaultTokenChannel;
        // Filters2.g:42:2: ( 'onlyf' )
        // Filters2.g:42:4: 'onlyf'
        {
            Match("onlyf"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "ONLYF"

    // $ANTLR start "MORE"
    [GrammarRule("MORE")]
    private void mMORE()
    {
        int _type = MORE;
        int _channel = DefaultTokenChannel;
        // Filters2.g:43:2: ( 'more' )
        // Filters2.g:43:4: 'more'
        {
            Match("more"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "MORE"

    // $ANTLR start "MOREF"
    [GrammarRule("MOREF")]
    private void mMOREF()
    {
        int _type = MOREF;
        int _channel = DefaultTokenChannel;
        // Filters2.g:44:2: ( 'moref' )
        // Filters2.g:44:4: 'moref'
        {
            Match("moref"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "MOREF"

    // $ANTLR start "MOREEQ"
    [GrammarRule("MOREEQ")]
    private void mMOREEQ()
    {
        int _type = MOREEQ;
        int _channel = DefaultTokenChannel;
        // Filters2.g:45:2: ( 'moreeq' )
        // Filters2.g:45:4: 'moreeq'
        {
            Match("moreeq"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "MOREEQ"

    // $ANTLR start "MOREEQF"
    [GrammarRule("MOREEQF")]
    private void mMOREEQF()
    {
        int _type = MOREEQF;
        int _channel = DefaultTokenChannel;
        // Filters2.g:46:2: ( 'moreeqf' )
        // Filters2.g:46:4: 'moreeqf'
        {
            Match("moreeqf"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "MOREEQF"

    // $ANTLR start "MOST"
    [GrammarRule("MOST")]
    private void mMOST()
    {
        int _type = MOST;
        int _channel = DefaultTokenChannel;
        // Filters2.g:47:2: ( 'most' )
        // Filters2.g:47:4: 'most'
        {
            Match("most"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "MOST"

    // $ANTLR start "MOSTF"
    [GrammarRule("MOSTF")]
    private void mMOSTF()
    {
        int _type = MOSTF;
        int _channel = DefaultTokenChannel;
        // Filters2.g:48:2: ( 'mostf' )
        // Filters2.g:48:4: 'mostf'
        {
            Match("mostf"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "MOSTF"

    // $ANTLR start "MOSTEQ"
    [GrammarRule("MOSTEQ")]
    private void mMOSTEQ()
    {
        int _type = MOSTEQ;
        int _channel = DefaultTokenChannel;
        // Filters2.g:49:2: ( 'mosteq' )
        // Filters2.g:49:4: 'mosteq'
        {
            Match("mosteq"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "MOSTEQ"

    // $ANTLR start "MOSTEQF"
    [GrammarRule("MOSTEQF")]
    private void mMOSTEQF()
    {
        int _type = MOSTEQF;
        int _channel = DefaultTokenChannel;
        // Filters2.g:50:2: ( 'mosteqf' )
        // Filters2.g:50:4: 'mosteqf'
        {
            Match("mosteqf"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "MOSTEQF"

    // $ANTLR start "LEAST"
    [GrammarRule("LEAST")]
    private void mLEAST()
    {
        int _type = LEAST;
        int _channel = DefaultTokenChannel;
        // Filters2.g:51:2: ( 'least' )
        // Filters2.g:51:4: 'least'
        {
            Match("least"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "LEAST"

    // $ANTLR start "LEASTF"
    [GrammarRule("LEASTF")]
    private void mLEASTF()
    {
        int _type = LEASTF;
        int _channel = DefaultTokenChannel;
        // Filters2.g:52:2: ( 'leastf' )
        // Filters2.g:52:4: 'leastf'
        {
            Match("leastf"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "LEASTF"

    // $ANTLR start "LEASTEQ"
    [GrammarRule("LEASTEQ")]
    private void mLEASTEQ()
    {
        int _type = LEASTEQ;
        int _channel = DefaultTokenChannel;
        // Filters2.g:53:2: ( 'leasteq' )
        // Filters2.g:53:4: 'leasteq'
        {
            Match("leasteq"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "LEASTEQ"

    // $ANTLR start "LEASTEQF"
    [GrammarRule("LEASTEQF")]
    private void mLEASTEQF()
    {
        int _type = LEASTEQF;
        int _channel = DefaultTokenChannel;
        // Filters2.g:54:2: ( 'leasteqf' )
        // Filters2.g:54:4: 'leasteqf'
        {
            Match("leasteqf"); 



        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "LEASTEQF"

    // $ANTLR start "COM"
    [GrammarRule("COM")]
    private void mCOM()
    {
        int _type = COM;
        int _channel = DefaultTokenChannel;
        // Filters2.g:55:2: ( ',' )
        // Filters2.g:55:4: ','
        {
            Match(','); 


        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "COM"

    // $ANTLR start "LPAR"
    [GrammarRule("LPAR")]
    private void mLPAR()
    {
        int _type = LPAR;
        int _channel = DefaultTokenChannel;
        // Filters2.g:56:2: ( '(' )
        // Filters2.g:56:4: '('
        {
            Match('('); 


        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "LPAR"

    // $ANTLR start "RPAR"
    [GrammarRule("RPAR")]
    private void mRPAR()
    {
        int _type = RPAR;
        int _channel = DefaultTokenChannel;
        // Filters2.g:57:2: ( ')' )
        // Filters2.g:57:4: ')'
        {
            Match(')'); 


        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "RPAR"

    // $ANTLR start "AND"
    [GrammarRule("AND")]
    private void mAND()
    {
        int _type = AND;
        int _channel = DefaultTokenChannel;
        // Filters2.g:60:2: ( '&' | 'and' )
        int alt1 = 2;
        int LA1_0 = input.LA(1);

        if ( (LA1_0 == '&') )
        {
            alt1=1;
        }
        else if ( (LA1_0 == 'a') )
        {
            alt1=2;
        }
        else 
        {
            NoViableAltException nvae = new NoViableAltException("", 1, 0, input, 1);

            throw nvae;
        }
        switch (alt1) 
        {
            case 1 :
                // Filters2.g:60:4: '&'
                {
                    Match('&'); 


                }
                break;
            case 2 :
                // Filters2.g:61:4: 'and'
                {
                    Match("and"); 



                }
                break;

        }
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "AND"

    // $ANTLR start "OR"
    [GrammarRule("OR")]
    private void mOR()
    {
        int _type = OR;
        int _channel = DefaultTokenChannel;
        // Filters2.g:63:2: ( '|' | 'or' )
        int alt2 = 2;
        int LA2_0 = input.LA(1);

        if ( (LA2_0 == '|') )
        {
            alt2=1;
        }
        else if ( (LA2_0 == 'o') )
        {
            alt2=2;
        }
        else 
        {
            NoViableAltException nvae = new NoViableAltException("", 2, 0, input, 1);

            throw nvae;
        }
        switch (alt2) 
        {
            case 1 :
                // Filters2.g:63:4: '|'
                {
                    Match('|'); 


                }
                break;
            case 2 :
                // Filters2.g:64:4: 'or'
                {
                    Match("or"); 



                }
                break;

        }
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "OR"

    // $ANTLR start "NOT"
    [GrammarRule("NOT")]
    private void mNOT()
    {
        int _type = NOT;
        int _channel = DefaultTokenChannel;
        // Filters2.g:68:2: ( '!' | 'not' )
        int alt3 = 2;
        int LA3_0 = input.LA(1);

        if ( (LA3_0 == '!') )
        {
            alt3=1;
        }
        else if ( (LA3_0 == 'n') )
        {
            alt3=2;
        }
        else 
        {
            NoViableAltException nvae = new NoViableAltException("", 3, 0, input, 1);

            throw nvae;
        }
        switch (alt3) 
        {
            case 1 :
                // Filters2.g:68:4: '!'
                {
                    Match('!'); 


                }
                break;
            case 2 :
                // Filters2.g:69:4: 'not'
                {
                    Match("not"); 



                }
                break;

        }
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "NOT"

    // $ANTLR start "INT"
    [GrammarRule("INT")]
    private void mINT()
    {
        int _type = INT;
        int _channel = DefaultTokenChannel;
        // Filters2.g:73:2: ( ( '0' .. '9' )+ )
        // Filters2.g:73:4: ( '0' .. '9' )+
        {
            // Filters2.g:73:4: ( '0' .. '9' )+
            int cnt4 = 0;
            do 
            {
                int alt4 = 2;
                int LA4_0 = input.LA(1);

                if ( ((LA4_0 >= '0' && LA4_0 <= '9')) )
                {
                    alt4=1;
                }


                if (alt4 == 1)
                {
                    input.Consume();

                }
                else
                {
                    if ( cnt4 >= 1 ) break;
                    EarlyExitException eee = new EarlyExitException(4, input);
                    throw eee;
                }
                cnt4++;
            } while (true);

        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "INT"

    // $ANTLR start "FORMATION"
    [GrammarRule("FORMATION")]
    private void mFORMATION()
    {
        int _type = FORMATION;
        int _channel = DefaultTokenChannel;
        // Filters2.g:75:2: ( 'reg' | 'div' | 'cps' | 'arm' | 'ag' | 'tht' | 'wng' | 'air' | 'shp' | 'flt' )
        int alt5 = 10;
        switch (input.LA(1)) 
        {
            case 'r':
            	{
                alt5 = 1;
                }
                break;
            case 'd':
            	{
                alt5 = 2;
                }
                break;
            case 'c':
            	{
                alt5 = 3;
                }
                break;
            case 'a':
            	{
                int LA5_4 = input.LA(2);

                if ( (LA5_4 == 'r') )
                {
                    alt5 = 4;
                }
                else if ( (LA5_4 == 'g') )
                {
                    alt5 = 5;
                }
                else if ( (LA5_4 == 'i') )
                {
                    alt5 = 8;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 5, 4, input, 2);

                    throw nvae;
                }
                }
                break;
            case 't':
            	{
                alt5 = 6;
                }
                break;
            case 'w':
            	{
                alt5 = 7;
                }
                break;
            case 's':
            	{
                alt5 = 9;
                }
                break;
            case 'f':
            	{
                alt5 = 10;
                }
                break;
            default:
                {
                NoViableAltException nvae = new NoViableAltException("", 5, 0, input, 1);

                throw nvae;
                }
        }

        switch (alt5) 
        {
            case 1 :
                // Filters2.g:75:4: 'reg'
                {
                    Match("reg"); 



                }
                break;
            case 2 :
                // Filters2.g:76:4: 'div'
                {
                    Match("div"); 



                }
                break;
            case 3 :
                // Filters2.g:77:4: 'cps'
                {
                    Match("cps"); 



                }
                break;
            case 4 :
                // Filters2.g:78:4: 'arm'
                {
                    Match("arm"); 



                }
                break;
            case 5 :
                // Filters2.g:79:4: 'ag'
                {
                    Match("ag"); 



                }
                break;
            case 6 :
                // Filters2.g:80:4: 'tht'
                {
                    Match("tht"); 



                }
                break;
            case 7 :
                // Filters2.g:81:4: 'wng'
                {
                    Match("wng"); 



                }
                break;
            case 8 :
                // Filters2.g:82:4: 'air'
                {
                    Match("air"); 



                }
                break;
            case 9 :
                // Filters2.g:83:4: 'shp'
                {
                    Match("shp"); 



                }
                break;
            case 10 :
                // Filters2.g:84:4: 'flt'
                {
                    Match("flt"); 



                }
                break;

        }
        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "FORMATION"

    // $ANTLR start "IDENT"
    [GrammarRule("IDENT")]
    private void mIDENT()
    {
        int _type = IDENT;
        int _channel = DefaultTokenChannel;
        // Filters2.g:87:2: ( ( 'a' .. 'z' | 'A' .. 'Z' ) ( '0' .. '9' | 'a' .. 'z' | 'A' .. 'Z' )* )
        // Filters2.g:87:4: ( 'a' .. 'z' | 'A' .. 'Z' ) ( '0' .. '9' | 'a' .. 'z' | 'A' .. 'Z' )*
        {
            if ( (input.LA(1) >= 'A' && input.LA(1) <= 'Z') || (input.LA(1) >= 'a' && input.LA(1) <= 'z') )
            {
                input.Consume();

            }
            else 
            {
                MismatchedSetException mse = new MismatchedSetException(null,input);
                Recover(mse);
                throw mse;}

            // Filters2.g:87:27: ( '0' .. '9' | 'a' .. 'z' | 'A' .. 'Z' )*
            do 
            {
                int alt6 = 2;
                int LA6_0 = input.LA(1);

                if ( ((LA6_0 >= '0' && LA6_0 <= '9') || (LA6_0 >= 'A' && LA6_0 <= 'Z') || (LA6_0 >= 'a' && LA6_0 <= 'z')) )
                {
                    alt6=1;
                }


                if (alt6 != 1)
                {
                    break;
                }
                input.Consume();
            } while (true);

        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "IDENT"

    // $ANTLR start "WS"
    [GrammarRule("WS")]
    private void mWS()
    {
        int _type = WS;
        int _channel = DefaultTokenChannel;
        // Filters2.g:94:3: ( ( ' ' | '\\t' | '\\r' | '\\n' )+ )
        // Filters2.g:94:5: ( ' ' | '\\t' | '\\r' | '\\n' )+
        {
            // Filters2.g:94:5: ( ' ' | '\\t' | '\\r' | '\\n' )+
            int cnt7 = 0;
            do 
            {
                int alt7 = 2;
                int LA7_0 = input.LA(1);

                if ( ((LA7_0 >= '\t' && LA7_0 <= '\n') || LA7_0 == '\r' || LA7_0 == ' ') )
                {
                    alt7=1;
                }


                if (alt7 == 1)
                {
                    input.Consume();

                }
                else
                {
                    if ( cnt7 >= 1 ) break;
                    EarlyExitException eee = new EarlyExitException(7, input);
                    throw eee;
                }
                cnt7++;
            } while (true);

        		        _channel = Hidden;

        }

        state.type = _type;
        state.channel = _channel;
    }
    // $ANTLR end "WS"

    public override void mTokens() // throws RecognitionException 
    {
        // Filters2.g:1:8: ( FORM | SIZE | SIZEF | MIN | MINF | MAX | MAXF | ONE | ONEF | NONE | NONEF | ONLY | ONLYF | MORE | MOREF | MOREEQ | MOREEQF | MOST | MOSTF | MOSTEQ | MOSTEQF | LEAST | LEASTF | LEASTEQ | LEASTEQF | COM | LPAR | RPAR | AND | OR | NOT | INT | FORMATION | IDENT | WS )
        int alt8 = 35;
        try 
    	{
    	    alt8 = dfa8.Predict(input);
    	}
        catch (NoViableAltException) 
    	{
            throw;
        }

    	switch (alt8) 
    	{
    	    case 1 :
    	        // Filters2.g:1:10: FORM
    	        {
    	        	mFORM(); 


    	        }
    	        break;
    	    case 2 :
    	        // Filters2.g:1:15: SIZE
    	        {
    	        	mSIZE(); 


    	        }
    	        break;
    	    case 3 :
    	        // Filters2.g:1:20: SIZEF
    	        {
    	        	mSIZEF(); 


    	        }
    	        break;
    	    case 4 :
    	        // Filters2.g:1:26: MIN
    	        {
    	        	mMIN(); 


    	        }
    	        break;
    	    case 5 :
    	        // Filters2.g:1:30: MINF
    	        {
    	        	mMINF(); 


    	        }
    	        break;
    	    case 6 :
    	        // Filters2.g:1:35: MAX
    	        {
    	        	mMAX(); 


    	        }
    	        break;
    	    case 7 :
    	        // Filters2.g:1:39: MAXF
    	        {
    	        	mMAXF(); 


    	        }
    	        break;
    	    case 8 :
    	        // Filters2.g:1:44: ONE
    	        {
    	        	mONE(); 


    	        }
    	        break;
    	    case 9 :
    	        // Filters2.g:1:48: ONEF
    	        {
    	        	mONEF(); 


    	        }
    	        break;
    	    case 10 :
    	        // Filters2.g:1:53: NONE
    	        {
    	        	mNONE(); 


    	        }
    	        break;
    	    case 11 :
    	        // Filters2.g:1:58: NONEF
    	        {
    	        	mNONEF(); 


    	        }
    	        break;
    	    case 12 :
    	        // Filters2.g:1:64: ONLY
    	        {
    	        	mONLY(); 


    	        }
    	        break;
    	    case 13 :
    	        // Filters2.g:1:69: ONLYF
    	        {
    	        	mONLYF(); 


    	        }
    	        break;
    	    case 14 :
    	        // Filters2.g:1:75: MORE
    	        {
    	        	mMORE(); 


    	        }
    	        break;
    	    case 15 :
    	        // Filters2.g:1:80: MOREF
    	        {
    	        	mMOREF(); 


    	        }
    	        break;
    	    case 16 :
    	        // Filters2.g:1:86: MOREEQ
    	        {
    	        	mMOREEQ(); 


    	        }
    	        break;
    	    case 17 :
    	        // Filters2.g:1:93: MOREEQF
    	        {
    	        	mMOREEQF(); 


    	        }
    	        break;
    	    case 18 :
    	        // Filters2.g:1:101: MOST
    	        {
    	        	mMOST(); 


    	        }
    	        break;
    	    case 19 :
    	        // Filters2.g:1:106: MOSTF
    	        {
    	        	mMOSTF(); 


    	        }
    	        break;
    	    case 20 :
    	        // Filters2.g:1:112: MOSTEQ
    	        {
    	        	mMOSTEQ(); 


    	        }
    	        break;
    	    case 21 :
    	        // Filters2.g:1:119: MOSTEQF
    	        {
    	        	mMOSTEQF(); 


    	        }
    	        break;
    	    case 22 :
    	        // Filters2.g:1:127: LEAST
    	        {
    	        	mLEAST(); 


    	        }
    	        break;
    	    case 23 :
    	        // Filters2.g:1:133: LEASTF
    	        {
    	        	mLEASTF(); 


    	        }
    	        break;
    	    case 24 :
    	        // Filters2.g:1:140: LEASTEQ
    	        {
    	        	mLEASTEQ(); 


    	        }
    	        break;
    	    case 25 :
    	        // Filters2.g:1:148: LEASTEQF
    	        {
    	        	mLEASTEQF(); 


    	        }
    	        break;
    	    case 26 :
    	        // Filters2.g:1:157: COM
    	        {
    	        	mCOM(); 


    	        }
    	        break;
    	    case 27 :
    	        // Filters2.g:1:161: LPAR
    	        {
    	        	mLPAR(); 


    	        }
    	        break;
    	    case 28 :
    	        // Filters2.g:1:166: RPAR
    	        {
    	        	mRPAR(); 


    	        }
    	        break;
    	    case 29 :
    	        // Filters2.g:1:171: AND
    	        {
    	        	mAND(); 


    	        }
    	        break;
    	    case 30 :
    	        // Filters2.g:1:175: OR
    	        {
    	        	mOR(); 


    	        }
    	        break;
    	    case 31 :
    	        // Filters2.g:1:178: NOT
    	        {
    	        	mNOT(); 


    	        }
    	        break;
    	    case 32 :
    	        // Filters2.g:1:182: INT
    	        {
    	        	mINT(); 


    	        }
    	        break;
    	    case 33 :
    	        // Filters2.g:1:186: FORMATION
    	        {
    	        	mFORMATION(); 


    	        }
    	        break;
    	    case 34 :
    	        // Filters2.g:1:196: IDENT
    	        {
    	        	mIDENT(); 


    	        }
    	        break;
    	    case 35 :
    	        // Filters2.g:1:202: WS
    	        {
    	        	mWS(); 


    	        }
    	        break;

    	}

    }


    #region DFA
    TokenDfa dfa8;

    protected override void InitDFAs()
    {
    	base.InitDFAs();
    	dfa8 = new TokenDfa(this);
    }

    private class TokenDfa : DFA
    {
        private const string DFA8_eotS =
            "\x01\uFFFF\x0Cq\x01p\x0Dq\x01m\x05q\x01p\x01l\x04p\x02q\x01U\x01S\x03q\x01"+
            "n\x01W\x01q\x02p\x01q\x02p\x01P\x01q\x01V\x01T\x01]\x01\x61\x01Y\x01X\x01["+
            "\x01Q\x01\x65\x01q\x01^\x01q\x01\x62\x01Z\x01\x5C\x01R\x01q\x01\x66\x01_"+
            "\x01\x63\x01g\x01`\x01\x64\x01h\x23\uFFFF";
        private const string DFA8_eofS =
            "\x73\uFFFF";
        private const string DFA8_minS =
            "\x01\x09\x4F\x30\x23\x00";
        private const string DFA8_maxS =
            "\x01|\x4Fz\x23\x00";
        private const string DFA8_acceptS =
            "\x50\uFFFF\x01\x01\x01\x02\x01\x03\x01\x04\x01\x05\x01\x06\x01\x07\x01\x08"+
            "\x01\x09\x01\x0A\x01\x0B\x01\x0C\x01\x0D\x01\x0E\x01\x0F\x01\x10\x01\x11"+
            "\x01\x12\x01\x13\x01\x14\x01\x15\x01\x16\x01\x17\x01\x18\x01\x19\x01\x1A"+
            "\x01\x1B\x01\x1C\x01\x1D\x01\x1E\x01\x1F\x01 \x01!\x01\x22\x01#";
        private const string DFA8_specialS =
            "\x73\uFFFF";
        private static readonly string[] DFA8_transitionS = {
			"\x02r\x02\uFFFF\x01r\x12\uFFFF\x01r\x01n\x04\uFFFF\x01l\x01\uFFFF\x01j\x01"+
			"k\x02\uFFFF\x01i\x03\uFFFF\x0Ao\x07\uFFFF\x1Aq\x06\uFFFF\x01\x01\x01q\x01"+
			"\x02\x01\x03\x01q\x01\x04\x05q\x01\x05\x01\x06\x01\x07\x01\x08\x02q\x01"+
			"\x09\x01\x0A\x01\x0B\x02q\x01\x0C\x03q\x01\uFFFF\x01m",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x06q\x01\x0D\x01q\x01\x0E\x04q\x01\x0F\x03q"+
			"\x01\x10\x08q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x0Fq\x01\x11\x0Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x08q\x01\x12\x11q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x0Bq\x01\x13\x02q\x01\x14\x0Bq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x04q\x01\x15\x15q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x01\x16\x07q\x01\x17\x05q\x01\x18\x0Bq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x0Eq\x01\x19\x0Bq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x0Dq\x01\x1A\x03q\x01\x1B\x08q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x04q\x01\x1C\x15q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x07q\x01\x1D\x01\x1E\x11q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x07q\x01\x1F\x12q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x0Dq\x01 \x0Cq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x11q\x01!\x08q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x03q\x01\x22\x16q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x0Cq\x01#\x0Dq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x12q\x01$\x07q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x15q\x01%\x04q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x13q\x01&\x06q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x11q\x01'\x08q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x01(\x19q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x17q\x01)\x02q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x0Dq\x01*\x0Cq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x11q\x01+\x01,\x07q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x0Dq\x01-\x05q\x01.\x06q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x04q\x01/\x06q\x01\x30\x0Eq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x06q\x01\x31\x13q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x0Fq\x01\x32\x0Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x19q\x01\x33",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x13q\x01\x34\x06q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x06q\x01\x35\x13q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x0Cq\x01\x36\x0Dq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x12q\x01\x37\x07q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x05q\x01\x38\x14q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x05q\x01\x39\x14q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x04q\x01:\x15q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x13q\x01;\x06q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x04q\x01<\x15q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x05q\x01=\x14q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x18q\x01>\x01q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x04q\x01?\x15q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x13q\x01@\x06q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x04q\x01\x41\x01\x42\x14q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x04q\x01\x43\x01\x44\x14q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x05q\x01\x45\x14q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x05q\x01\x46\x14q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x05q\x01G\x14q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x04q\x01H\x01I\x14q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x10q\x01J\x09q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x10q\x01K\x09q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x10q\x01L\x09q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x05q\x01M\x14q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x05q\x01N\x14q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x05q\x01O\x14q",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"\x0Aq\x07\uFFFF\x1Aq\x06\uFFFF\x1Aq",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			""
        };

        private static readonly short[] DFA8_eot = DFA.UnpackEncodedString(DFA8_eotS);
        private static readonly short[] DFA8_eof = DFA.UnpackEncodedString(DFA8_eofS);
        private static readonly char[] DFA8_min = DFA.UnpackEncodedStringToUnsignedChars(DFA8_minS);
        private static readonly char[] DFA8_max = DFA.UnpackEncodedStringToUnsignedChars(DFA8_maxS);
        private static readonly short[] DFA8_accept = DFA.UnpackEncodedString(DFA8_acceptS);
        private static readonly short[] DFA8_special = DFA.UnpackEncodedString(DFA8_specialS);
        private static readonly short[][] DFA8_transition;

        static TokenDfa()
        {
            int numStates = DFA8_transitionS.Length;
            DFA8_transition = new short[numStates][];
            for ( int i = 0; i < numStates; i++ )
            {
                DFA8_transition[i] = DFA.UnpackEncodedString(DFA8_transitionS[i]);
            }
        }

        public TokenDfa( BaseRecognizer recognizer )
        {
            this.recognizer = recognizer;
            this.decisionNumber = 8;
            this.eot = DFA8_eot;
            this.eof = DFA8_eof;
            this.min = DFA8_min;
            this.max = DFA8_max;
            this.accept = DFA8_accept;
            this.special = DFA8_special;
            this.transition = DFA8_transition;
        }

        public override string Description { get { return "1:1: Tokens : ( FORM | SIZE | SIZEF | MIN | MINF | MAX | MAXF | ONE | ONEF | NONE | NONEF | ONLY | ONLYF | MORE | MOREF | MOREEQ | MOREEQF | MOST | MOSTF | MOSTEQ | MOSTEQF | LEAST | LEASTF | LEASTEQ | LEASTEQF | COM | LPAR | RPAR | AND | OR | NOT | INT | FORMATION | IDENT | WS );"; } }

        public override void Error(NoViableAltException nvae)
        {
        }

    }


    #endregion

    public List<string> getErrors()
    {
        return errors;
    }

    public override void ReportError(RecognitionException e)
    {
        base.ReportError(e);
        errors.Add(GetErrorHeader(e) + ": " + GetErrorMessage(e, TokenNames));

    }

}

}
