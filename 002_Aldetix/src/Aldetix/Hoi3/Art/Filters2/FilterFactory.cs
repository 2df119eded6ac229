/*
 * Builds the built-in rule set that names units from their makeup. createDefaultFilters fills a
 * new list by calling createFilter once per rule. createFilter copies a display name, an id, a
 * boolean expression and a template string into a new Filter. List order matters: the manager
 * returns the first rule whose expression accepts a unit, so within each group the specific rules
 * come before a catch-all. Rules for higher formations test the ids of rules defined earlier in
 * the list.
 */
using System.Collections.Generic;

namespace Aldetix.Hoi3.Art.Filters2
{
    /// <summary>
    /// Holds only static construction logic; the public constructor keeps no state, so an instance
    /// adds nothing over calling the static members directly.
    /// </summary>
    public class FilterFactory
    {
        public FilterFactory() { }

        /// <summary>
        /// Always assigns a fresh list to filters, so whatever list the caller's variable held
        /// before is neither changed nor reused. The entries below are added in the order shown,
        /// and that order becomes their matching priority once the manager uses the list.
        /// </summary>
        internal static void createDefaultFilters(out List<Filter> filters)
        {
            filters = new List<Filter>();
            // Brigade-level entries: each id is the same upper-case code that its expression
            // tests, and each expression pairs form(reg) with one(code). The template string has
            // bracketed sections, here [***] and [GER], each followed by its own text, and is
            // handed unchanged to addTemplatesFromString together with placeholders such as %n%
            // and %h%.
            filters.Add(createFilter("Light Armored Brigade", "LARM",
                                      "form(reg) & one(LARM)",
                                      "[***]L. Armored Bde %n% %h%[GER]L. Panzerreg. %n% %h%"));
            filters.Add(createFilter("Medium Armored Brigade", "ARM",
                                      "form(reg) & one(ARM)",
                                      "[***]M. Armored Bde %n% %h%[GER]Panzerreg. %n% %h%"));
            filters.Add(createFilter("Mechanized Brigade", "MEC",
                                      "form(reg) & one(MEC)",
                                      "[***]Mech. Inf. Bde %n% %h%[GER]Pz. Grenadier Reg. %n% %h%"));
            filters.Add(createFilter("Motorized Brigade", "MOT",
                                      "form(reg) & one(MOT)",
                                      "[***]Mot. Inf. Bde %n% %h%[GER]Mot. Inf.reg. %n% %h%"));
            filters.Add(createFilter("Engineer Brigade", "ENG",
                                      "form(reg) & one(ENG)",
                                      "[***]Engineer Bde %n% %h%[GER]Pionierreg. %n% %h%"));
            filters.Add(createFilter("Infantry Brigade", "INF",
                                      "form(reg) & one(INF)",
                                      "[***]Infantry Bde %n% %h%[GER]Infanteriereg. %n% %h%"));
            // The POL, GAR and MIL codes defined here come back in the division group: infdiv
            // names them in its max term, while secdiv, gardiv and mildiv require them with
            // min(...,1).
            filters.Add(createFilter("Police Brigade", "POL",
                                      "form(reg) & one(POL)",
                                      "[***]Mil. Police Bde %n% %h%[GER]Sicherungsreg. %n% %h%"));
            filters.Add(createFilter("Garrison Brigade", "GAR",
                                      "form(reg) & one(GAR)",
                                      "[***]Garrison Bde %n% %h%[GER]Garnisonsreg. %n% %h%"));
            filters.Add(createFilter("Militia Brigade", "MIL",
                                      "form(reg) & one(MIL)",
                                      "[***]Militia Bde %n% %h%[GER]Reservereg. %n% %h%"));
            filters.Add(createFilter("Marines Brigade", "MAR",
                                      "form(reg) & one(MAR)",
                                      "[***]Marines Bde %n% %h%[GER]Marineinf.reg. %n% %h%"));
            filters.Add(createFilter("Airborne Brigade", "PAR",
                                      "form(reg) & one(PAR)",
                                      "[***]Airborne Bde %n% %h%[GER]Fallschirmjägerreg. %n% %h%"));
            filters.Add(createFilter("Mountaineer Brigade", "MTN",
                                      "form(reg) & one(MTN)",
                                      "[***]Mountaineer Bde %n% %h%[GER]Gebirgsjägerreg. %n% %h%"));
            filters.Add(createFilter("Tank Destroyer Brigade", "TD",
                                      "form(reg) & one(TD)",
                                      "[***]Tank Destroyer Bde %n% %h%[GER]Jagdpanzerreg. %n% %h%"));
            filters.Add(createFilter("Anti-Tank Brigade", "AT",
                                      "form(reg) & one(AT)",
                                      "[***]Anti-tank Bde %n% %h%[GER]Panzerabwehrreg. %n% %h%"));
            filters.Add(createFilter("Anti-Air Brigade", "AA",
                                      "form(reg) & one(AA)",
                                      "[***]Anti-Air Bde %n% %h%[GER]Flakreg. %n% %h%"));
            filters.Add(createFilter("Artillery Brigade", "ART",
                                      "form(reg) & one(ART)",
                                      "[***]Artillery Bde %n% %h%[GER]Artilleriereg. %n% %h%"));
            // Each artillery variant has its own code and id, so one(ART), one(SPART), one(RART)
            // and one(SPRART) are four separate rules. None of the division rules below names any
            // of these four codes.
            filters.Add(createFilter("Self-Propelled Artillery Brigade", "SPART",
                                      "form(reg) & one(SPART)",
                                      "[***]SP Artillery Bde %n% %h%[GER]Selbstfahr-Artilleriereg. %n% %h%"));
            filters.Add(createFilter("Rocket Artillery Brigade", "RART",
                                      "form(reg) & one(RART)",
                                      "[***]Rocket Artillery Bde %n% %h%[GER]Raketenartilleriereg. %n% %h%"));
            filters.Add(createFilter("Self-Propelled Rocket Artillery Brigade", "SPRART",
                                      "form(reg) & one(SPRART)",
                                      "[***]SP Rct Artillery Bde %n% %h%[GER]Selbstfahr-Rak.artilleriereg. %n% %h%"));
            filters.Add(createFilter("Armored Car Brigade", "AC",
                                      "form(reg) & one(AC)",
                                      "[***]Armored Car Bde %n% %h%[GER]Panzerspähwagenreg. %n% %h%"));
            // HARM and SHARM are the codes that the harmdiv and sharmdiv division entries test
            // with min(...,1).
            filters.Add(createFilter("Heavy Armor Brigade", "HARM",
                                      "form(reg) & one(HARM)",
                                      "[***]Heavy Armor Bde %n% %h%[GER]Schw. Panzerreg. %n% %h%"));
            filters.Add(createFilter("Super Heavy Armor Brigade", "SHARM",
                                      "form(reg) & one(SHARM)",
                                      "[***]Super Heavy Armror Bde %n% %h%[GER]Überschw. Panzerreg. %n% %h%"));
            filters.Add(createFilter("Cavalry Brigade", "CAV",
                                      "form(reg) & one(CAV)",
                                      "[***]Cavalry Bde %n% %h%[GER]Kavalleriereg. %n% %h%"));
            // WSS is the last form(reg) rule; the wing rules that follow use a different form and
            // a different set operator.
            filters.Add(createFilter("WSS Brigade", "WSS",
                                      "form(reg) & one(WSS)",
                                      "[***]WSS Bde %n% %h%[GER]WSS Regiment %n% %h%"));
            // Wing entries switch from form(reg) with one(...) to form(wng) with only(...). Their
            // ids INTF, TAC, CAS, STR, FTR, NAV and CAG are the codes that the air-group entries
            // further down test, either with only(...) or with min(...,1).
            filters.Add(createFilter("Interceptor Wing", "INTF",
                                      "form(wng) & only(INTF)",
                                      "[***]Interceptor Wing %n% %h%[GER]Jagdgeschwader %n% %h%"));
            filters.Add(createFilter("Tactical Bomber Wing", "TAC",
                                      "form(wng) & only(TAC)",
                                      "[***]Bomber Wing %n% %h%[GER]Kampfgeschwader %n% %h%"));
            filters.Add(createFilter("Close Air Support Wing", "CAS",
                                      "form(wng) & only(CAS)",
                                      "[***]CAS Wing %n% %h%[GER]Schlachtgeschwader %n% %h%"));
            // From here on the [***] section starts with %o% instead of %n%, while the [GER]
            // section keeps %n%. Each tag carries its own text, so the two sections of one rule
            // can use different placeholders.
            filters.Add(createFilter("Strategic Bomber Wing", "STR",
                                      "form(wng) & only(STR)",
                                      "[***]%o% Strat. Bomber Wing %h%[GER]Großbombergeschwader %n% %h%"));
            filters.Add(createFilter("Multirole Fighter Wing", "FTR",
                                      "form(wng) & only(FTR)",
                                      "[***]%o% Fighter Wing %h%[GER]Ls.-Jagdgeschwader %n% %h%"));
            filters.Add(createFilter("Naval Bomber Wing", "NAV",
                                      "form(wng) & only(NAV)",
                                      "[***]%o% Naval Bomber Wing %h%[GER]Marinefliegergeschwader %n% %h%"));
            filters.Add(createFilter("Carrier Air Group Wing", "CAG",
                                      "form(wng) & only(CAG)",
                                      "[***]%o% CAG Wing %h%[GER]Seejagdgeschwader %n% %h%"));

            // Division entries run from the heaviest armor downward. If a division satisfies both
            // sharmdiv and armdiv, for example one holding SHARM and ARM brigades, it is named by
            // sharmdiv because that entry is checked first. The lower-case ids given from here on
            // are the names that the corps entries reference through minf, onlyf and mostf.
            filters.Add(createFilter("Super Heavy Armored Division", "sharmdiv",
                                      "form(div) & min(SHARM,1)",
                                      "[***]%n%. Sup. Hvy Armored Div. %h%[GER]%n%. Überschwere Panzer Div. %h%"));
            filters.Add(createFilter("Heavy Armored Division", "harmdiv",
                                      "form(div) & min(HARM,1)",
                                      "[***]%n%. Hvy Armored Div. %h%[GER]%n%. Schwere Panzer Div. %h%"));
            filters.Add(createFilter("Medium Armored Division", "armdiv",
                                      "form(div) & min(ARM,1)",
                                      "[***]%n%. Armored Div. %h%[GER]%n%. Panzer Div. %h%"));
            // mecdiv, larmdiv and motdiv each add max(ARM,0) to their own term. This keeps that
            // ARM condition attached to the rule even if it is moved ahead of armdiv, which
            // insertFilter and exchangeFilters in the manager allow.
            filters.Add(createFilter("Mechanized Division", "mecdiv",
                                      "form(div) & min(MEC,1) & max(ARM,0)",
                                      "[***]%n%. Mechanized Div. %h%[GER]%n%. Pz.grenadier Div. %h%"));
            filters.Add(createFilter("Light Armored Division", "larmdiv",
                                      "form(div) & min(LARM,1) & max(ARM,0)",
                                      "[***]%n%. Lgt Armored Div. %h% Div.[GER]%n%. Leichte Panzer Div. %h%"));
            filters.Add(createFilter("Motorized Division", "motdiv",
                                      "form(div) & mosteq(MOT) & max(ARM,0)",
                                      "[***]%n%. Motorized Div. %h%[GER]%n%. Mot. Infanterie Div. %h%"));
            // infdiv names GAR, MIL and POL in its max term. The security, garrison and militia
            // entries after it require those codes and limit the mix with only(...), so a division
            // that infdiv accepts first never reaches them.
            filters.Add(createFilter("Infantry Division", "infdiv",
                                      "form(div) & min(INF,1) & max(GAR,MIL,POL,0)",
                                      "[***]%n%. Infantry Div. %h%[GER]%n%. Infanterie Div. %h%"));
            filters.Add(createFilter("Security Division", "secdiv",
                                      "form(div) & min(POL,1) & only(POL,INF,MIL,GAR)",
                                      "[***]%n%. Security Div. %h% Div.[GER]%n%. Sicherungs-Div. %h%"));
            filters.Add(createFilter("Garrison Division", "gardiv",
                                      "form(div) & min(GAR,1) & only(MIL,GAR,INF)",
                                      "[***]%n%. Garrison Div. %h%[GER]%n%. Garnisons-Div. %h%"));
            filters.Add(createFilter("Militia Division", "mildiv",
                                      "form(div) & min(MIL,1) & only(MIL)",
                                      "[***]%n%. Militia Div. %h%[GER]%n%. Reserve Div. %h%"));
            // The only(...) lists of mardiv and mtndiv include supporting codes next to their main
            // code, LARM and ENG for marines and AT and ENG for mountaineers.
            filters.Add(createFilter("Marine Division", "mardiv",
                                      "form(div) & min(MAR,1) & only(MAR,LARM,ENG)",
                                      "[***]%n%. Marines Div. %h%[GER]%n%. Marineinfanterie Div. %h%"));
            filters.Add(createFilter("Airborne Division", "abdiv",
                                      "form(div) & min(PAR,1) & only(PAR)",
                                      "[***]%n%. Airborne Div. %h%[GER]%n%. Fallschirmjäger Div. %h%"));
            filters.Add(createFilter("Mountain Division", "mtndiv",
                                      "form(div) & min(MTN,1) & only(MTN,AT,ENG)",
                                      "[***]%n%. Mountaineer Div. %h%[GER]%n%. Gebirgsjäger Div. %h%"));
            filters.Add(createFilter("Cavalry Division", "cavdiv",
                                      "form(div) & min(CAV,1)",
                                      "[***]Cavalry Div. %n% %h%[GER]Kavallerie-Div. %n% %h%"));
            filters.Add(createFilter("WSS Division", "wssdiv",
                                      "form(div) & min(WSS,1)",
                                      "[***]%n%. WSS Div. %h%[GER]%n%. WSS Div. %h%"));
            // gendiv has no term beyond form(div) and comes last among the division entries, so it
            // is reached only when no earlier division rule accepts the unit. Any form(div) unit
            // that gendiv accepts never reaches a rule placed after it.
            filters.Add(createFilter("Generic Division", "gendiv",
                                      "form(div)",
                                      "[***]%n%. Division %h%[GER]%n%. Division %h%"));

            // The air-group entries have no generic form(air) fallback of their own. intair, mrair
            // and cagair use only(...), the other four use min(...,1), and these seven ids are
            // exactly the ones that aircmd lists near the end.
            filters.Add(createFilter("Interceptors", "intair",
                                      "form(air) & only(INTF)",
                                      "[***]%o% Interceptor Group %h%[GER]Jagdfliegerkorps %n% %h%"));
            filters.Add(createFilter("Tactical Bombers", "tacair",
                                      "form(air) & min(TAC,1)",
                                      "[***]%o% Bomber Group %h%[GER]Kampffliegerkorps %n% %h%"));
            filters.Add(createFilter("Close Air Support", "casair",
                                      "form(air) & min(CAS,1)",
                                      "[***]%o% CAS Group %h%[GER]Schlachtfliegerkorps %n% %h%"));
            filters.Add(createFilter("Strategic Bombers", "strair",
                                      "form(air) & min(STR,1)",
                                      "[***]%o% Strategic Bomber Group %h%[GER]Großbomberkorps %n% %h%"));
            filters.Add(createFilter("Multirole Fighters", "mrair",
                                      "form(air) & only(FTR)",
                                      "[***]%o% Fighter Group %h%[GER]Ls.-Jagdfliegerkorps %n% %h%"));
            filters.Add(createFilter("Naval Bombers", "navair",
                                      "form(air) & min(NAV,1)",
                                      "[***]%o% Naval Bomber Group %h%[GER]Seefliegerkorps %n% %h%"));
            filters.Add(createFilter("Carrier Air Group", "cagair",
                                      "form(air) & only(CAG)",
                                      "[***]%o% CAG Group %h%[GER]Seejagdfliegerkorps %n% %h%"));

            // Fleet entries: ctf comes before sag, so a fleet satisfying both is named a carrier
            // fleet, and genflt with form(flt) alone closes the group. From ssflt on, the [GER]
            // sections use %a% where the earlier fleet entries use %n%.
            filters.Add(createFilter("Carrier Fleet", "ctf",
                                      "form(flt) & min(CV,1)",
                                      "[***]%o% Carrier Fleet %h%[GER]%n%. Trägerflotte %h%"));
            filters.Add(createFilter("Battle Fleet", "sag",
                                      "form(flt) & min(BB,SHB,2)",
                                      "[***]%o% Battle Fleet %h%[GER]%n%. Schlachtflotte %h%"));
            filters.Add(createFilter("ASW Fleet", "aswflt",
                                      "form(flt) & size(2,0) & min(DD,CL,1) & only(DD,CL,CVL)",
                                      "[***]%o% ASW Fleet %h%[GER]%n%. U-Jagd-Flotte %h%"));
            filters.Add(createFilter("Submarine Fleet", "ssflt",
                                      "form(flt) & only(SS)",
                                      "[***]%o% Submarine Fleet %h%[GER]%a%. U-Boot-Flotte %h%"));
            filters.Add(createFilter("Transport Fleet", "tpflt",
                                      "form(flt) & min(TP,1)",
                                      "[***]%o% Transport Fleet %h%[GER]%a%. Transportflotte %h%"));
            filters.Add(createFilter("Generic Fleet", "genflt",
                                      "form(flt)",
                                      "[***]%o% Fleet %h%[GER]%a%. Flotte %h%"));

            // Corps entries test other entries' ids instead of brigade codes. For example,
            // minf(armdiv,larmdiv,2) names two division ids defined above. The manager's
            // classifyUnits matches divisions before corps, so division results are in place when
            // these terms are evaluated.
            filters.Add(createFilter("Armored Corps", "armcorps",
                                      "form(cps) & minf(armdiv,larmdiv,2)",
                                      "[***]%r%. Armored Corps %h%[GER]%r%. Panzerkorps %h%"));
            filters.Add(createFilter("Mechanized Corps", "meccorps",
                                      "form(cps) & minf(mecdiv,2)",
                                      "[***]%r%. Mech. Corps %h%[GER]%r%. Pz.gren.korps %h%"));
            filters.Add(createFilter("Motorized Corps", "motcorps",
                                      "form(cps) & minf(motdiv,2)",
                                      "[***]%r%. Mot. Corps %h%[GER]%r%. Mot. Armeekorps %h%"));
            filters.Add(createFilter("Marine Corps", "marcorps",
                                      "form(cps) & minf(mardiv,2)",
                                      "[***]%r%. Marine Corps %h%[GER]%r%. Marineinf.korps %h%"));
            filters.Add(createFilter("Mountaineer Corps", "mntcorps",
                                      "form(cps) & minf(mtndiv,2)",
                                      "[***]%r%. Mountaineer Corps %h%[GER]%r%. Gebirgsjägerkorps %h%"));
            filters.Add(createFilter("Airborne Corps", "abcorps",
                                      "form(cps) & onlyf(abdiv)",
                                      "[***]%r%. Airborne Corps %h%[GER]%r%. Fallschirmjägerkorps %h%"));
            // mostf(mildiv) is the only corps term built on mostf; the generic gencorps entry
            // after it has no term beyond form(cps).
            filters.Add(createFilter("Militia Corps", "milcorps",
                                      "form(cps) & mostf(mildiv)",
                                      "[***]%r%. Militia Corps %h%[GER]%r%. Reservekorps %h%"));
            filters.Add(createFilter("Generic Corps", "gencorps",
                                      "form(cps)",
                                      "[***]%r%. Corps %h%[GER]%r%. Armeekorps %h%"));

            // tarmy refers to armcorps, the corps id one level down, the same way the corps
            // entries refer to division ids. The plain army entry with form(arm) alone follows it.
            filters.Add(createFilter("Armored Army", "tarmy",
                                      "form(arm) & mostf(armcorps)",
                                      "[***]%o% Armored Army %h%[GER]%n%. Panzerarmee %h%"));
            filters.Add(createFilter("Army", "army",
                                      "form(arm)",
                                      "[***]%o% Army %h%[GER]%n%. Armee %h%"));

            // fltcmd and aircmd share form(ag) with the generic army-group entry and both come
            // before it. Each lists the same ids in its minf and onlyf terms, all taken from the
            // fleet and air-group entries above.
            filters.Add(createFilter("Fleet Command", "fltcmd",
                                      "form(ag) & minf(ctf,sag,aswflt,ssflt,tpflt,genflt,1) & onlyf(ctf,sag,aswflt,ssflt,tpflt,genflt)",
                                      "[***]%n%. Fleet Command %h%[GER]%r%. Flottenkommando %h%"));
            filters.Add(createFilter("Air Command", "aircmd",
                                      "form(ag) & minf(intair,tacair,casair,strair,navair,cagair,mrair,1) & onlyf(intair,tacair,casair,strair,navair,cagair,mrair)",
                                      "[***]%n%. Air Command %h%[GER]%r%.Luftwaffenkommando %h%"));
            // ag closes the list; with form(ag) alone, it is the last candidate for army-group
            // units.
            filters.Add(createFilter("Army Group", "ag",
                                      "form(ag)",
                                      "[***]%o%. Army Group %h%[GER]Heeresgruppe %a% %h%"));
        }

        /// <summary>
        /// Only the template string goes through a method; name, id and expression are plain
        /// property assignments. Nothing here checks that id is unused within a set; the manager's
        /// getUniqueFilterId is how an unused id is produced.
        /// </summary>
        public static Filter createFilter(string name, string id, string expr, string templates)
        {
            Filter filter = new Filter();
            filter.Name = name;
            filter.FilterId = id;
            filter.BoolExpression = expr;
            filter.addTemplatesFromString(templates);

            return filter;            
        }
    }
}
