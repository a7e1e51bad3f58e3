/*
 * Holds fixed English texts about parking payment, facility fault reporting, a bicycle service,
 * personal-data processing and who receives a shared update. All of them are static read-only
 * properties of one static class. Nothing here keeps state or needs calls in a set order: each
 * property is an expression body that returns a string literal, so every read yields the same
 * interned string and there is no setter to change it. Some values are complete HTML documents
 * that must be rendered as markup, while the rest are plain text whose line breaks and bullet
 * characters are part of the value.
 */
namespace DefaultData
{
    /// <summary>
    /// Being static, the class cannot be instantiated and callers read the texts through the class
    /// name. Because every property is get-only and returns a literal, changing any wording means
    /// editing this source and rebuilding, with no way to swap a text at run time.
    /// </summary>
    public static class DefaultTexts
    {
        #region Parking
        /// <summary>
        /// A whole HTML page on one source line. The verbatim literal keeps the runs of spaces
        /// between tags, which HTML rendering collapses, and each doubled quote stands for a single
        /// quote in the attribute values. Its body font is 15pt while the other styled pages here
        /// use 13pt, so editing this style block changes only this page.
        /// </summary>
        public static string Parking_Information => @"<!DOCTYPE html><html><head>    <style>        body { font-size: 15pt; font-family: Arial; }        a { color: #d58033; }    </style></head><body>    <p>From Monday the 23<sup>rd</sup> of January 2017, you have to pay for your Calvalin Ground Parking in the <i><strong>Obterex My Workplace</strong></i> app. Obterex My Workplace is now available to download in AppStore and in Google Play.</p>    <p>To obtain an accepted and valid parking payment, a visual parking certificate needs to be placed in your car window. Further, a payment in the Obterex My Workplace app needs to be performed. The charging rate is 5 SEK / commenced hour and maximum 15 SEK / day.</p>    <p style=""color: #d58033;"">To get started</p>    <p>        <strong>1. Installation:</strong> Download and install the app <i><strong>Obterex My Workplace</strong></i> on your Android or iPhone. The onboarding code is: <strong>SEKI</strong>    </p>    <p>        <strong>2. Registration:</strong> Register and sign up for a payment account    </p>    <p><strong>Registration from a computer:</strong></p>    <p>        Create an account at <a href=""https://www.swappaccess.com/register/with/obterex"">www.swappaccess.com/register/with/obterex</a>    </p>    <p>        <ol>            <li>Fill out your e-mail, name, phone number and choose a password for your account</li>            <li>Read the terms and conditions. For accepting them, toggle the button and press <i>next</i></li>            <li>State your car registration number. Please notice that you can validate several cars. Press <i>next</i></li>            <li>Fill out your details regarding your Visa or MasterCard. Please notice that your card has to accept e-payments</li>            <li>You will now receive an e-mail. Accept the account by following the link in the e-mail</li>            <li>Your account is now created</li>         </ol>    </p>        <p><strong> Registration from a smart phone:</strong></p>       <p>        <ol>            <li> Open the <i><strong>Obterex My Workplace</strong></i> app and press <i>Parking</i> and <i>Register</i></li>            <li> Follow step 1-6 in the instruction above</li>        </ol>    </p>        <p><strong>3. Paying:</strong> Go to <i><strong>Obterex My Workplace</strong></i> -> Parking -> Pay. First time opening the payment page you have to accept and install the plug in called SwappAccess.</p>    <p style=""color: #d58033;"">To park</p>    <p><strong>1. Get a 30 days parking certificate</strong> from the Calvalin parking machines by swiping your Calvalin badge and push the green button. Place the certificate in your car window.</p>    <p><strong>2. Start your parking</strong> in the app <i><strong>Obterex My Workplace</strong></i> -> Parking -> Pay.</p>    <p><strong>3. Stop your parking</strong> when leaving. You do it in <i><strong>Obterex My Workplace</strong></i> -> Parking -> Pay. If you don’t stop your parking the system will automatically log out you at midnight. Please note that the system provides reminders that your parking still is ongoing. If you don’t want to receive these reminders you have to set the scheduled time of the reminders to exceed your parking time.</p>    <p style=""color: #d58033;"">Information</p>    <p><strong>New credit card or car:</strong> Update your account with for example new car registration number or credit card number. You can manage your account at <a href=""http://www.swappaccess.com"">www.swappaccess.com</a>.</p>    <p><strong>Not having a smart phone available?</strong> Please visit an Calvalin reception and borrow a tablet device</p></body></html>";
        #endregion

        #region Icocea 
        /// <summary>
        /// Plain sentences with no markup, so they can go into any text control. Inside a verbatim
        /// literal a backslash is not an escape character, so a quote added to any of these texts
        /// has to be written doubled.
        /// </summary>
        public static string FaultReport_Header => @"Please use one of the three channels below to report any facility related faults to Obterex.";
        public static string Settings_Description => @"In order to easier facilitate the fault reports, please fill out the details in settings.";
        /// <summary>
        /// Still plain text even though it reads as instructions for a form. Any line break added
        /// inside the literal becomes part of the value, so keep it on one line unless the display
        /// should wrap there.
        /// </summary>
        public static string FaultReport_Description => @"If you choose e-mail or QR code, please fill out all of the text fields in order to facilitate the handling of the reported fault. E-mail report will enable you to attach a photo supporting your report.";
        /// <summary>
        /// Sits in this region rather than in the BikeService region below, so a search by region
        /// for bicycle texts misses it. Unlike BikeService_Information it carries no markup.
        /// </summary>
        public static string BikeService_Description => @"Next bike service campaign will be held April 24 – May 12, 2017. During Q1 you will be able to reserve your slot in this application. If activated in your device, a notification will alert you when the reservation opens.";
        #endregion

        /// <summary>
        /// States the same two payment conditions as Parking_Page_Information_2, but as one plain
        /// sentence with inline numbering in parentheses. A change to the conditions has to be made
        /// in both properties.
        /// </summary>
        public static string Parking_Page_Information => @"For Calvalin Ground Parkings acceptable parking payment consists of (1) Visual 30 days parking certificate in car window  + (2) Valid payment for your car in the app. On this side you can get more information, register and create an account and pay for your parking.";
        /// <summary>
        /// HTML version of the text above, with the two conditions as an ordered list under its own
        /// 13pt style block. The indentation spaces are kept in the string and count toward its
        /// length, but HTML rendering collapses them, so they only shape the source layout.
        /// </summary>
        public static string Parking_Page_Information_2 => @"<!DOCTYPE html><html>    <head>        <style>            body {                font-size: 13pt;                font-family: Arial;            }            a {                color: #d58033;            }        </style>    </head>    <body>        <p>            For Calvalin Ground Parking acceptable parking payment consists of        </p>        <p>            <ol>                <li>Visual 30 days parking certificate in car window</li>                <li>Valid payment for your car in the app</li>            </ol>        </p>        <p>            Here you can get more information, register and create an account and pay for your parking.        </p>    </body></html>";

        #region BikeService
        /// <summary>
        /// The verbatim literal spans three source lines, so the value holds an empty line between
        /// its two paragraphs. The exact newline characters follow the line endings of the source
        /// file, and a plain-text display shows the gap where HTML rendering would collapse it.
        /// </summary>
        public static string BikeService_ShortDescription => @"Calvalin and Obterex in cooperation are happy to offer a bicycle service for all Calvalin employees in order to support commuting by bicycle.

A basic service and tune-up will be offered for 99 SEK and potential repairs or spare parts will be charged additionally.";

        /// <summary>
        /// Mixes real line breaks and tabs from the source with HTML entities such as &amp;nbsp;,
        /// &amp;bull; and &amp;#x2013;. Those entities turn into characters only when the value is
        /// rendered as HTML, so shown as plain text they would appear literally.
        /// </summary>
        public static string BikeService_Information => @"<!DOCTYPE html>
<html>    
	<head>       
		<style>body {font-size: 13pt;font-family: Arial;} a { color: #d58033; } </style></head><body>
<h2>Obterex informs: The booking for the bicycle service is now open!</h2> <p>The booking for the bicycle service is now open &#x2013; book your appointment today!</p> <p><strong>Service and payment&nbsp;</strong></p> <p>The base service is 99 SEK. Repairs or spare parts will be charged additionally. The payment method is credit card. Additional service needs can be discussed with the service technician during drop-off.&nbsp;</p> <p>The base service includes:&nbsp;</p> <p>&bull; Inspection and protocol&nbsp;</p> <p>&bull; Lubrication of the chain and cables&nbsp;</p> <p>&bull; Basic adjustments of gears and brakes&nbsp;</p> <p>&bull; Check and adjustment of tire pressure&nbsp;</p> <p>&bull; Basic cleaning&nbsp;</p> <p><strong>Time and place&nbsp;</strong></p> <p>Appointments will be offered on workdays from April 1st until April 29th. The service station will be in the courtyard between KI18 and KI19. On the day of your appointment, drop your bicycle off between 8.00-9.00 am and pick it up the same day before 5 pm, when the service station closes.</p> <p><strong>Booking&nbsp;</strong></p> <p>The booking is open from March 18th in the Obterex My Workplace app. There is a limited number of spots. If you already have the app, make sure it is updated to be able to access the booking. You can find the app and the latest update in App Store and Google Play. The personal code is SEKI.</p> <p><strong>Contact&nbsp;</strong></p> <p>Obterex Customer Service: 020-555 0100 / e-mail:&nbsp;<a href=""mailto:customerservice@workplace.example"">customerservice@workplace.example</a></p></body></html>";
        #endregion

        #region GDPR
        /// <summary>
        /// Starts at the body element with no doctype, head or style block, so unlike the pages
        /// above its font and link colour come from the rendering control's defaults. Its many
        /// source lines become newline characters inside the string, which HTML treats as spaces.
        /// Two paragraphs occur twice with only spacing differences, so a wording change has to be
        /// made in both places.
        /// </summary>
        public static string GDPR_Information => @"<body><div><p><b>Privacy policy</b><p> Our goal is to create the best possible experience for you when using the this app.To do this we ask you to provide us with your name, e-mail and phone number.We need this data to communicate with you by responding to your service requests, fault reports, comments or questions.</p><p> The processing of this data is based on your consent to such processing. </p><p> If you have any objections or complaints with the way we process your Personal Data, you have the right to report this to the Swedish Data Protection Authority which is the supervisory authority for our processing of Personal Data.<br>
Obterex Service Management AB, Reg.No. 556000 - 0000, Exempelgatan 1, 123 45 Exempelstad is the controller of the processing of your Personal Data.Jane Doe is the Data Protection Officer and can be contacted at <a href=""mailto:privacy@workplace.example""> privacy@workplace.example </a>.</p>

 <p> If you have questions regarding how we process Personal Data concerning you, you are most welcome to contact us at <a href=""mailto:solutions@workplace.example""> solutions@workplace.example </a> or by mail to the address above.</p><p><b> Consent to the processing of personal data </b></p>

 <p> We have implemented appropriate technical and organisational measures to protect your Personal Data against, inter alia, loss or unlawful access. The number of persons with access to your Personal Data is limited. Only individuals associated with the Obterex site you work on that need to process your Personal Data in accordance with the purposes above will have access to your Personal Data.</p>

<p> We may also share your Personal Data with other group companies and suppliers and business partners that carry out services on our behalf(such as service technicians from different suppliers, e.g., when fault reporting a coffee machine).</p>

<p> Your Personal Data may be transferred to a third country, i.e.a country outside of the EU / EEA, in connection with Obterex's use of the cloud based services Office 365 which is supplied by Microsoft Ireland Operations Limited (""Microsoft""). </p>

<p>The Office 365 services provided by Microsoft include (among others):</p>
<ul>
    <li>Microsoft SharePoint Online, a service for co-operative editing, sharing and management of documents;</li>
    <li>Microsoft Outlook, an e-mail and calendar service;</li>
   <li>Microsoft Skype for Business (incl text chat);</li>
   <li>Microsoft Dynamics CRM, a customer relationship management service; and</li>
  <li>the Microsoft Office suite of applications, including standard services such as Microsoft Word, Excel and PowerPoint.</li>
</ul>


<p>When providing the Office 365 services, Microsoft processes the customer data (for example, e-mails, files) in data centres located within the EU (currently: Dublin (Ireland) and Amsterdam (the Netherlands). However, as an integral part of delivering the Office 365 services, certain limited personal data (for example, the login data (active directory data)) can also be processed in third countries (currently such other data are mainly processed in the United States of America and in Canada). Microsoft has engaged subcontractors for such data processing outside of the EU and the EEA.</p>

<p>In order to comply with applicable data protection requirements, Obterex has executed a data processing agreement with Microsoft, and additionally entered into Standard Contractual Clauses (""EU Model Clauses"") with Microsoft. All Microsoft subcontractors that process personal data in connection with the Office 365 services are engaged by Microsoft pursuant to Clause 11 of the EU Model Clauses.</p>

<p>Your Personal Data that is used for Service Requests will be stored until we no longer require it to be able to fulfil your request.</p>

<p><b>Your rights</b></p>

<p>You have the right to know which of your Personal Data concerning you is being processed and to request a copy of such data. You have the right to rectification of incorrect Personal Data concerning you and in some cases request the erasure of your Personal Data (e.g. if you withdraw your consent). Additionally, you have the right to object to certain processing of your Personal Data and request the restriction of the processing of your Personal Data. Please note that restriction or erasure may result in us not being able to fulfil our commitments. You also have the right to receive the Personal Data concerning you in machine-readable format as well as to transmit those data to another data controller.</p>

<p>If you have any objections or complaints with the way we process your Personal Data, you have the right to report this to the Swedish Data Protection Authority which is the supervisory authority for our processing of Personal Data.<br>
Obterex Service Management AB, Reg. No. 556000-0000, Exempelgatan 1, 123 45 Exempelstad is the controller of the processing of your Personal Data. Jane Doe is the Data Protection Officer and can be contacted at <a href=""mailto:privacy@workplace.example"">privacy@workplace.example</a>.</p>

<p>If you have questions regarding how we process Personal Data concerning you, you are most welcome to contact us at <a href=""mailto:solutions@workplace.example"">solutions@workplace.example</a> or by mail to the address above.</p>




</div></body>";
        #endregion

        /// <summary>
        /// Plain text that uses bullet characters and real newlines from the verbatim literal
        /// rather than list markup. The display must therefore keep line breaks for the two bullets
        /// and the closing paragraph to read as separate lines.
        /// </summary>
        public static string All_CONTENT_ShereTo => @"• Your direct reports and their organisations.
• The people you have added to your team manually but not their organisations.

The list visualized below contains your direct reports and the people you have added manually. By unmarking a person you will not send the update to that person nor his / her organisation.";
        /// <summary>
        /// The same wording is repeated as separate literals in YourTeam_First_Title_ShereTo and
        /// PeersTeam_First_Title_ShereTo, so changing one leaves the other two as they were.
        /// </summary>
        public static string All_First_Title_ShereTo => @"Who will recieve my update?";
        /// <summary>
        /// Second heading for the whole-organisation case, paired by its All prefix with
        /// All_CONTENT_ShereTo above.
        /// </summary>
        public static string All_Secound_Title_ShereTo => @"Everyone below you in the organisation";

        /// <summary>
        /// The second bullet line ends with a trailing space that stays in the value, since a
        /// verbatim literal keeps every character up to its closing quote, including spaces before
        /// a line break.
        /// </summary>
        public static string YourTeam_CONTENT_ShereTo => @"• Your direct reports
• The people you have added to your team manually 

The list below contains all the people that will receive your update. You can select if you want to exclude recipients with the checkbox on the right.";
        /// <summary>
        /// Identical to the other two first titles, so the heading does not vary by case; only the
        /// second title and the content text tell the three cases apart.
        /// </summary>
        public static string YourTeam_First_Title_ShereTo => @"Who will recieve my update?";
        /// <summary>
        /// Heading for the direct-reports case, matching YourTeam_CONTENT_ShereTo by its YourTeam
        /// prefix.
        /// </summary>
        public static string YourTeam_Secound_Title_ShereTo => @"Your direct reports";


        /// <summary>
        /// The prefix here is Peers while its two headings use PeersTeam, so finding every text for
        /// this case needs both prefixes. With three bullet lines, and a trailing space after the
        /// first, it has the longest list of the three content texts.
        /// </summary>
        public static string Peers_CONTENT_ShereTo => @"• Your manager 
• Your peers (people that report to the same manager as you)
• People that your manager have added to their team manually

The list below contains all the people that will receive your update. You can select if you want to exclude recipients with the checkbox on the right.";
        /// <summary>
        /// Same text as the first titles of the other two cases, kept as its own literal.
        /// </summary>
        public static string PeersTeam_First_Title_ShereTo => @"Who will recieve my update?";
        /// <summary>
        /// Second heading for the peers case, the counterpart of Peers_CONTENT_ShereTo despite the
        /// different prefix.
        /// </summary>
        public static string PeersTeam_Secound_Title_ShereTo => @"Your peers and manager";

    }
}
