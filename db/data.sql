-- Reference rows a new user needs, and three sample project applications for the search.
-- Loaded after schema.sql into an empty database. Keys are left to the tables (they start at 2)
-- and rows are found again by their codes.

-- Users (the start user of web.config is admin) and their access rights. A right row grants
-- its path and every path under it.
INSERT INTO appuser (username, fullname) VALUES
	('admin', 'Administrator'),
	('clerk', 'Counter Clerk');

INSERT INTO accessright (userkey, path)
SELECT u.userkey, r.path
FROM appuser u
JOIN (VALUES
	('admin', 'CDR/Project'),
	('admin', 'CDR/Common'),
	('clerk', 'CDR/Project/Application Types'),
	('clerk', 'CDR/Project/Status Codes/Application/Lookup Applications/Status/OPEN')
) AS r (username, path) ON r.username = u.username;

-- Set-up of the Project product family (CDRProductFamily.Project = 2): no assets on its screens.
INSERT INTO templatesetup (cdrproductfamily, showasset) VALUES (2, false);

-- Application types, status codes and the process (milestones) of each type.
INSERT INTO applicationtype (applicationtype, description) VALUES
	('BUILDING', 'Building permit'),
	('ELECTRICAL', 'Electrical permit'),
	('PLUMBING', 'Plumbing permit');

INSERT INTO projectstatuscode (code, description) VALUES
	('OPEN', 'Open'),
	('APPROVED', 'Approved'),
	('ISSUED', 'Issued'),
	('FINALED', 'Finaled'),
	('VOID', 'Void');

INSERT INTO processstate (applicationtypekey, sequencenumber, code, description)
SELECT t.applicationtypekey, s.sequencenumber, s.code, s.description
FROM applicationtype t
JOIN (VALUES
	('BUILDING', 10, 'INTAKE', 'Application intake'),
	('BUILDING', 20, 'PLAN REVIEW', 'Plan review'),
	('BUILDING', 30, 'ISSUANCE', 'Permit issuance'),
	('BUILDING', 40, 'INSPECTION', 'Inspections'),
	('BUILDING', 50, 'FINAL', 'Final'),
	('ELECTRICAL', 10, 'INTAKE', 'Application intake'),
	('ELECTRICAL', 20, 'ISSUANCE', 'Permit issuance'),
	('ELECTRICAL', 30, 'INSPECTION', 'Inspections'),
	('ELECTRICAL', 40, 'FINAL', 'Final'),
	('PLUMBING', 10, 'INTAKE', 'Application intake'),
	('PLUMBING', 20, 'ISSUANCE', 'Permit issuance'),
	('PLUMBING', 30, 'INSPECTION', 'Inspections'),
	('PLUMBING', 40, 'FINAL', 'Final')
) AS s (applicationtype, sequencenumber, code, description) ON s.applicationtype = t.applicationtype;

-- Job description codes.
INSERT INTO worktype (code, description) VALUES
	('NEW', 'New construction'),
	('ALTER', 'Alteration'),
	('REPAIR', 'Repair');

INSERT INTO occupancytype (code, description) VALUES
	('RES', 'Residential'),
	('COM', 'Commercial');

INSERT INTO priority (code, description) VALUES
	('NORMAL', 'Normal'),
	('RUSH', 'Rush');

INSERT INTO subdivision (code, description) VALUES
	('OAKHILL', 'Oak Hill subdivision'),
	('RIVERSIDE', 'Riverside subdivision');

INSERT INTO capacity (code, description) VALUES
	('OWNER', 'Owner'),
	('AGENT', 'Agent');

-- Sites.
INSERT INTO address (streetnumber, streetname, city, zip, fulladdress) VALUES
	('120', 'Maple Avenue', 'Riverton', '40101', '120 Maple Avenue, Riverton 40101'),
	('122', 'Maple Avenue', 'Riverton', '40101', '122 Maple Avenue, Riverton 40101'),
	('45', 'Harbor Road', 'Riverton', '40102', '45 Harbor Road, Riverton 40102'),
	('9', 'Elm Street', 'Riverton', '40103', '9 Elm Street, Riverton 40103');

INSERT INTO parcel (parcelid) VALUES
	('01-0120-000'),
	('01-0122-000'),
	('02-0045-000'),
	('03-0009-000');

INSERT INTO propertyinformation (propertyid) VALUES
	('PR-1001'),
	('PR-1002'),
	('PR-2001'),
	('PR-3001');

-- People.
INSERT INTO identity (firstname, lastname) VALUES
	('Jane', 'Morrow'),
	('Carlos', 'Ruiz'),
	('Samuel', 'Okafor'),
	('Priya', 'Nair'),
	('Wei', 'Li');

INSERT INTO contact (identitykey)
SELECT identitykey FROM identity ORDER BY identitykey;

-- The sample applications: each has its application row, a site, and applicants (a primary
-- owner first). application.cdrproductfamily 2 is the Project family.
CREATE TEMPORARY TABLE sample_application (
	applicationnumber text,
	applicationtype text,
	status text,
	processstate text,
	fulladdress text,
	parcelid text,
	propertyid text,
	location text,
	projectphasename text,
	worktype text,
	occupancytype text,
	priority text,
	subdivision text,
	applicationdatetime timestamp,
	approveddatetime timestamp,
	tempcooissueddatetime timestamp,
	cooissueddatetime timestamp,
	finalizeddatetime timestamp,
	expiredatetime timestamp
);

INSERT INTO sample_application VALUES
	('BLD-2026-0001', 'BUILDING', 'OPEN', 'PLAN REVIEW', '120 Maple Avenue, Riverton 40101', '01-0120-000', 'PR-1001',
		'Rear yard', 'Maple Avenue addition', 'ALTER', 'RES', 'NORMAL', 'OAKHILL',
		'2026-01-12', NULL, NULL, NULL, NULL, '2026-07-12'),
	('ELE-2026-0001', 'ELECTRICAL', 'APPROVED', 'ISSUANCE', '45 Harbor Road, Riverton 40102', '02-0045-000', 'PR-2001',
		'Ground floor shop', 'Harbor Road shop rewiring', 'REPAIR', 'COM', 'RUSH', 'RIVERSIDE',
		'2026-02-02', '2026-02-16', NULL, NULL, NULL, '2026-08-16'),
	('PLM-2026-0001', 'PLUMBING', 'ISSUED', 'INSPECTION', '9 Elm Street, Riverton 40103', '03-0009-000', 'PR-3001',
		'Kitchen and bath', 'Elm Street kitchen', 'NEW', 'RES', 'NORMAL', NULL,
		'2025-11-03', '2025-11-20', '2026-01-09', '2026-02-20', NULL, '2026-05-20');

-- One application row each, matched to the sample by row order.
INSERT INTO application (cdrproductfamily)
SELECT 2 FROM sample_application ORDER BY applicationnumber;

INSERT INTO projectapplication (applicationnumber, applicationtypekey, projectapplicationstatuskey, processstatekey,
	applicationkey, addresskey, parcelkey, propertykey, location, projectphasename, worktypekey, occupancytypekey,
	prioritykey, subdivisionkey, applicationdatetime, approveddatetime, tempcooissueddatetime, cooissueddatetime,
	finalizeddatetime, expiredatetime)
SELECT s.applicationnumber, t.applicationtypekey, c.projectstatuscodekey, ps.processstatekey,
	a.applicationkey, ad.addresskey, pa.parcelkey, pr.propertykey, s.location, s.projectphasename, w.worktypekey,
	o.occupancytypekey, pri.prioritykey, sd.subdivisionkey, s.applicationdatetime, s.approveddatetime,
	s.tempcooissueddatetime, s.cooissueddatetime, s.finalizeddatetime, s.expiredatetime
FROM (SELECT sample_application.*, row_number() OVER (ORDER BY applicationnumber) AS n FROM sample_application) s
JOIN (SELECT applicationkey, row_number() OVER (ORDER BY applicationkey) AS n FROM application) a ON a.n = s.n
JOIN applicationtype t ON t.applicationtype = s.applicationtype
JOIN projectstatuscode c ON c.code = s.status
JOIN processstate ps ON ps.applicationtypekey = t.applicationtypekey AND ps.code = s.processstate
JOIN address ad ON ad.fulladdress = s.fulladdress
JOIN parcel pa ON pa.parcelid = s.parcelid
JOIN propertyinformation pr ON pr.propertyid = s.propertyid
LEFT JOIN worktype w ON w.code = s.worktype
LEFT JOIN occupancytype o ON o.code = s.occupancytype
LEFT JOIN priority pri ON pri.code = s.priority
LEFT JOIN subdivision sd ON sd.code = s.subdivision;

DROP TABLE sample_application;

-- Applicants (applicanttype: 1 Owner, 2 Contact, 3 Professional).
INSERT INTO applicant (projectapplicationkey, applicanttype, isprimaryapplicant, contactkey, capacitykey)
SELECT p.projectapplicationkey, x.applicanttype, x.isprimaryapplicant, c.contactkey, cap.capacitykey
FROM (VALUES
	('BLD-2026-0001', 1, true, 'Jane', 'Morrow', 'OWNER'),
	('BLD-2026-0001', 3, false, 'Carlos', 'Ruiz', 'AGENT'),
	('ELE-2026-0001', 1, true, 'Samuel', 'Okafor', 'OWNER'),
	('ELE-2026-0001', 2, false, 'Priya', 'Nair', 'AGENT'),
	('PLM-2026-0001', 1, true, 'Wei', 'Li', 'OWNER')
) AS x (applicationnumber, applicanttype, isprimaryapplicant, firstname, lastname, capacity)
JOIN projectapplication p ON p.applicationnumber = x.applicationnumber
JOIN identity i ON i.firstname = x.firstname AND i.lastname = x.lastname
JOIN contact c ON c.identitykey = i.identitykey
JOIN capacity cap ON cap.code = x.capacity;

-- A further site of BLD-2026-0001: the neighbouring lot, linked.
INSERT INTO associatedproperty (projectapplicationkey, islinkedlocation, addresskey, parcelkey, propertykey)
SELECT p.projectapplicationkey, true, ad.addresskey, pa.parcelkey, pr.propertykey
FROM projectapplication p, address ad, parcel pa, propertyinformation pr
WHERE p.applicationnumber = 'BLD-2026-0001'
	AND ad.fulladdress = '122 Maple Avenue, Riverton 40101'
	AND pa.parcelid = '01-0122-000'
	AND pr.propertyid = 'PR-1002';

-- The texts of the search applet.
INSERT INTO localstring (appletname, stringkey, text) VALUES
	('*', 'GridEntryMustBeSelected', 'Select an entry in the grid first.'),
	('*', 'MultipleSelectWarning', 'Select only one entry in the grid.'),
	('*', 'UpdateSuccessful', 'The update was successful.'),
	('SearchProjApplicationsApplet', 'ApplicationDeleted', 'The application was deleted.'),
	('SearchProjApplicationsApplet', 'RecordMarkedAsDeleted', 'The application has fees: it was marked as deleted.'),
	('SearchProjApplicationsApplet', 'CannotDeleteAP', 'Application {0} cannot be deleted.'),
	('SearchProjApplicationsApplet', 'AlreadyLinked', 'Application(s) {0} already linked to planning application.');

-- Job 3: application viewer
-- Texts of the viewer.
INSERT INTO localstring (appletname, stringkey, text) VALUES
	('ProjApplicationViewerApplet', 'NeedSearchParams', 'Enter an application number or a project/phase name to search by.'),
	('ProjApplicationViewerApplet', 'NumRecsFound', 'Search: {0} application(s) found'),
	('ProjApplicationViewerApplet', 'GBInfoTitle', 'Application {0}'),
	('ProjApplicationViewerApplet', 'FirstRecord', 'This is the first application found.'),
	('ProjApplicationViewerApplet', 'LastRecord', 'This is the last application found.'),
	('ProjApplicationViewerApplet', 'TTStatus1', 'Status: {0}'),
	('ProjApplicationViewerApplet', 'TTStatus2', 'Finalized {0:MM/dd/yyyy}'),
	('ProjApplicationViewerApplet', 'TTStatusState', 'Milestone: {0}'),
	('ProjApplicationViewerApplet', 'TTNoState', 'No milestone yet'),
	('ProjApplicationViewerApplet', 'TTStatus3', 'Unpaid fees: {0}'),
	('ProjApplicationViewerApplet', 'ApplDetailsNoDeleteAccess', 'You may not delete {0} details.'),
	('ProjApplicationViewerApplet', 'NoAppExists', 'No application exists with this number.'),
	('ProjApplicationViewerApplet', 'SelfRelation', 'Cannot make an application a parent or a child of itself.'),
	('ProjApplicationViewerApplet', 'Expired', 'Expired application'),
	('ProjApplicationViewerApplet', 'AlreadyChild', 'Application is already a child.'),
	('ProjApplicationViewerApplet', 'AlreadyParent', 'Application is already a parent.'),
	('ProjApplicationViewerApplet', 'AssocLinked', 'The site is already an associated site of the application.'),
	('ProjApplicationViewerApplet', 'AssocAsPrimary', 'The site is the primary site of the application.'),
	('ProjApplicationViewerApplet', 'ParentBldgLinkDeleteConfirmDialogTitle', 'The child inherits planning conditions from this parent. Remove the link?'),
	('ProjApplicationViewerApplet', 'ChildBldgLinkDeleteConfirmDialogTitle', 'The child inherits planning conditions from this application. Remove the link?'),
	('ProjApplicationViewerApplet', 'ProjBldgLinkDeleteConfirmDialogTitle', 'The building application inherits planning conditions. Remove the link?'),
	('ProjApplicationViewerApplet', 'ProjPlanLinkDeleteConfirmDialogTitle', 'The application inherits planning conditions from this planning application. Remove the link?'),
	('ProjApplicationViewerApplet', 'VoidAwaitingStatusPaymentOnly', 'Only a payment awaiting voiding can be voided.'),
	('ProjApplicationViewerApplet', 'ReversePaidStatusPaymentOnly', 'Only a paid payment can be reversed.'),
	('ProjApplicationViewerApplet', 'OverrideNextStateNotAvailable', 'The application has no next state to move on to.'),
	('ProjApplicationViewerApplet', 'NoSelectedPlanningConditions', 'Select the planning conditions first.'),
	('ProjApplicationViewerApplet', 'ApplicationUsedByTransaction', 'The bond is used by a transaction and was not removed.'),
	('*', 'NoRowsSelectedInGrid', 'Select one or more rows of the grid first.');

-- Standard operating procedure of building applications; the last states end their process.
UPDATE applicationtype SET standardoperatingprocedure = 'Check the plans against the building code before issuing.', hassupervisoroverride = true
WHERE applicationtype = 'BUILDING';
UPDATE processstate SET iscompletedprocessstate = true WHERE code = 'FINAL';

-- A second building application, on a lot of its own, so that a search finds two.
INSERT INTO address (streetnumber, streetname, city, zip, fulladdress) VALUES
	('7', 'Oak Lane', 'Riverton', '40104', '7 Oak Lane, Riverton 40104');
INSERT INTO parcel (parcelid) VALUES ('04-0007-000');
INSERT INTO application (cdrproductfamily) VALUES (2);
INSERT INTO projectapplication (applicationnumber, applicationtypekey, projectapplicationstatuskey, processstatekey,
	applicationkey, addresskey, parcelkey, location, projectphasename, worktypekey, occupancytypekey, prioritykey,
	applicationdatetime, expiredatetime)
SELECT 'BLD-2026-0002', t.applicationtypekey, c.projectstatuscodekey, ps.processstatekey,
	(SELECT max(applicationkey) FROM application), ad.addresskey, pa.parcelkey, 'Garage', 'Oak Lane garage', w.worktypekey,
	o.occupancytypekey, pri.prioritykey, '2026-03-02', '2026-09-02'
FROM applicationtype t, projectstatuscode c, processstate ps, address ad, parcel pa, worktype w, occupancytype o, priority pri
WHERE t.applicationtype = 'BUILDING' AND c.code = 'OPEN' AND ps.applicationtypekey = t.applicationtypekey AND ps.code = 'INTAKE'
	AND ad.fulladdress = '7 Oak Lane, Riverton 40104' AND pa.parcelid = '04-0007-000' AND w.code = 'NEW'
	AND o.code = 'RES' AND pri.code = 'NORMAL';

-- Job description figures.
UPDATE projectapplication SET declaredvaluation = 48000, numberofplans = 2, numberofpages = 14,
	workdescription = 'Single storey rear addition with a new bathroom.'
WHERE applicationnumber = 'BLD-2026-0001';

-- Site relationships and statuses of associated sites; the linked lot of BLD-2026-0001 is a parcel.
INSERT INTO siterelationship (code, description) VALUES ('ADJACENT', 'Adjacent lot'), ('ACCESS', 'Access over the site');
INSERT INTO sitestatus (code, description) VALUES ('ACTIVE', 'Active'), ('INACTIVE', 'Inactive');
UPDATE associatedproperty SET type = 2,
	siterelationshipkey = (SELECT siterelationshipkey FROM siterelationship WHERE code = 'ADJACENT'),
	sitestatuskey = (SELECT sitestatuskey FROM sitestatus WHERE code = 'ACTIVE');

-- Detail types of building applications, each guarded by the right of its access item.
INSERT INTO accessitem (path) VALUES
	('CDR/Project/Application Types/BUILDING/Application Details/Plan Check/View'),
	('CDR/Project/Application Types/BUILDING/Application Details/Energy Code/View');
INSERT INTO applicationdetailtype (applicationtypekey, description, displayorder, accessitemkey)
SELECT t.applicationtypekey, d.description, d.displayorder, a.accessid
FROM applicationtype t
JOIN (VALUES
	('Plan Check', 10, 'CDR/Project/Application Types/BUILDING/Application Details/Plan Check/View'),
	('Energy Code', 20, 'CDR/Project/Application Types/BUILDING/Application Details/Energy Code/View')
) AS d (description, displayorder, path) ON true
JOIN accessitem a ON a.path = d.path
WHERE t.applicationtype = 'BUILDING';
INSERT INTO applicationdetail (projectapplicationkey, applicationdetailtypekey)
SELECT p.projectapplicationkey, d.applicationdetailtypekey
FROM projectapplication p, applicationdetailtype d
WHERE p.applicationnumber = 'BLD-2026-0001' AND d.description = 'Plan Check';

-- Staff, and who works on BLD-2026-0001.
INSERT INTO employee (employeeid, name) VALUES ('E100', 'Dana Reeves'), ('E200', 'Omar Haddad');
INSERT INTO projectemployee (projectapplicationkey, employeekey, role, totaltime)
SELECT p.projectapplicationkey, e.employeekey, x.role, x.totaltime
FROM (VALUES ('E100', 'Plans examiner', 3.5), ('E200', 'Inspector', 1.0)) AS x (employeeid, role, totaltime)
JOIN employee e ON e.employeeid = x.employeeid
JOIN projectapplication p ON p.applicationnumber = 'BLD-2026-0001';

-- Reviews, inspections and conditions of BLD-2026-0001.
INSERT INTO review (projectapplicationkey, reviewtype, status, duedatetime)
SELECT projectapplicationkey, 'Structural', 'In review', '2026-02-01' FROM projectapplication WHERE applicationnumber = 'BLD-2026-0001';
INSERT INTO inspection (projectapplicationkey, inspectiontype, status, scheduleddatetime)
SELECT projectapplicationkey, 'Footing', 'Scheduled', '2026-03-10' FROM projectapplication WHERE applicationnumber = 'BLD-2026-0001';
INSERT INTO conditiontype (code, description) VALUES ('SETBACK', 'Keep the rear setback'), ('HOURS', 'Work hours 7 to 18');
INSERT INTO approvalcode (code, description) VALUES ('PENDING', 'Pending'), ('MET', 'Met');
INSERT INTO projectcondition (projectapplicationkey, conditiontypekey, approvalcodekey, applieddatetime, appliedbykey, comments)
SELECT p.projectapplicationkey, c.conditiontypekey, a.approvalcodekey, '2026-01-20', e.employeekey, 'Rear setback of 3 m.'
FROM projectapplication p, conditiontype c, approvalcode a, employee e
WHERE p.applicationnumber = 'BLD-2026-0001' AND c.code = 'SETBACK' AND a.code = 'PENDING' AND e.employeeid = 'E100';
INSERT INTO planningconditionstatus (code, isconditiontexteditable) VALUES ('DRAFT', true), ('MET', false);

-- Valuation of BLD-2026-0001 (by square footage), its event log and its fees and payment.
INSERT INTO valuationsetup (code, description, multiplier, usesquarefootage) VALUES
	('RESADD', 'Residential addition', 120, true),
	('FIXED', 'Fixed amount', 1, false);
INSERT INTO valuation (projectapplicationkey, valuationsetupkey, buildingarea, calculatedvaluation)
SELECT p.projectapplicationkey, v.valuationsetupkey, 400, 48000
FROM projectapplication p, valuationsetup v WHERE p.applicationnumber = 'BLD-2026-0001' AND v.code = 'RESADD';
UPDATE projectapplication SET calculatedvaluation = 48000, buildingarea = 400 WHERE applicationnumber = 'BLD-2026-0001';
INSERT INTO log (projectapplicationkey, logdatetime, eventtype, comments)
SELECT projectapplicationkey, '2026-01-12 09:30', 'Intake', 'Application taken in at the counter.'
FROM projectapplication WHERE applicationnumber = 'BLD-2026-0001';
INSERT INTO projectmodel (projectapplicationkey, modeltitle, comments)
SELECT projectapplicationkey, 'Base plan', 'Addition as drawn' FROM projectapplication WHERE applicationnumber = 'BLD-2026-0001';
INSERT INTO fee (applicationkey, amount, description)
SELECT applicationkey, 350, 'Plan review fee' FROM projectapplication WHERE applicationnumber = 'BLD-2026-0001';
INSERT INTO feepayment (applicationkey, paymentstatus, paymentmethod, amount, paymentdatetime)
SELECT applicationkey, 1, 'Check', 200, '2026-01-12' FROM projectapplication WHERE applicationnumber = 'BLD-2026-0001';

-- BLD-2026-0002 comes under BLD-2026-0001.
INSERT INTO parentchildrelationship (parentapplicationkey, childapplicationkey, comments)
SELECT p.projectapplicationkey, c.projectapplicationkey, 'Garage of the same owner'
FROM projectapplication p, projectapplication c
WHERE p.applicationnumber = 'BLD-2026-0001' AND c.applicationnumber = 'BLD-2026-0002';

-- A building application and a planning application BLD-2026-0001's editors can link to.
INSERT INTO buildingapplication (applicationnumber) VALUES ('BA-2026-0001');
INSERT INTO planningapplication (applicationnumber) VALUES ('PLN-2026-0001');

-- Jobs 4 and 5: start a new application
-- The set-up a new application starts from (the start loads the set-up of family PRG = 10): the
-- address is the site asked for first (ApplicationSiteOption 1), on the Sites tab (CDRStartTab 1).
INSERT INTO templatesetup (cdrproductfamily, showasset, propertyoption, starttab) VALUES (10, false, 1, 1);

-- The application types: the prefixes of their numbers, and from when to when applications of
-- them can be started (the type popup lists the types effective today).
UPDATE applicationtype SET numberprefix = x.prefix, useestimation = false, effectivedate = '2020-01-01', expiredate = '2099-12-31'
FROM (VALUES ('BUILDING', 'BLD'), ('ELECTRICAL', 'ELE'), ('PLUMBING', 'PLM')) AS x (applicationtype, prefix)
WHERE applicationtype.applicationtype = x.applicationtype;

-- A new application is OPEN.
UPDATE projectstatuscode SET isinitialstatus = true WHERE code = 'OPEN';

-- The parcel each address lies on and the property of each parcel; the current owner of PR-1001.
UPDATE address SET parcelkey = p.parcelkey
FROM (VALUES
	('120 Maple Avenue, Riverton 40101', '01-0120-000'),
	('122 Maple Avenue, Riverton 40101', '01-0122-000'),
	('45 Harbor Road, Riverton 40102', '02-0045-000'),
	('9 Elm Street, Riverton 40103', '03-0009-000')
) AS x (fulladdress, parcelid)
JOIN parcel p ON p.parcelid = x.parcelid
WHERE address.fulladdress = x.fulladdress;

UPDATE parcel SET propertykey = r.propertykey
FROM (VALUES
	('01-0120-000', 'PR-1001'),
	('01-0122-000', 'PR-1002'),
	('02-0045-000', 'PR-2001'),
	('03-0009-000', 'PR-3001')
) AS x (parcelid, propertyid)
JOIN propertyinformation r ON r.propertyid = x.propertyid
WHERE parcel.parcelid = x.parcelid;

INSERT INTO propertyowner (propertykey, contactkey, capacitykey)
SELECT r.propertykey, c.contactkey, cap.capacitykey
FROM propertyinformation r, identity i, contact c, capacity cap
WHERE r.propertyid = 'PR-1001' AND i.firstname = 'Jane' AND i.lastname = 'Morrow' AND c.identitykey = i.identitykey
	AND cap.code = 'OWNER';

-- Units, plan copy kinds and places, and a job estimation.
INSERT INTO unitofmeasure (code, description) VALUES
	('SQFT', 'Square feet'),
	('SQM', 'Square metres');

INSERT INTO plancopytype (code, description) VALUES
	('FULL', 'Full set'),
	('SITE', 'Site plan');

INSERT INTO planlocation (code, description, issingleplan) VALUES
	('COUNTER', 'Permit counter', false),
	('RACK', 'Plan rack', false),
	('VAULT', 'Plan vault', true);

INSERT INTO estimatedvaluation (name, applicationtypekey, projectphasename, buildingarea, areasizeunitofmeasurekey, valuation)
SELECT 'Single family home', t.applicationtypekey, 'Single family home', 2000, u.unitofmeasurekey, 250000
FROM applicationtype t, unitofmeasure u
WHERE t.applicationtype = 'BUILDING' AND u.code = 'SQFT';

-- The rights the page after a save checks by number: viewing and paying the fees of an
-- application of each type and status, and adding applications to a group.
INSERT INTO accessitem (path)
SELECT 'CDR/Project/Application Types/' || t.applicationtype || '/Application/' || x.action
FROM applicationtype t, (VALUES ('View Application/View Application'), ('Start Application/Pay Fees')) AS x (action)
UNION ALL
SELECT 'CDR/Project/Status Codes/Application/' || x.action || '/Status/' || s.code
FROM projectstatuscode s, (VALUES ('View Application/View'), ('Start Application/Pay Fees')) AS x (action)
UNION ALL
SELECT 'CDR/Project/Application/Group Add/Create Group Applications';

-- The texts of the start of a new application.
INSERT INTO localstring (appletname, stringkey, text) VALUES
	('ProjectApplet', 'AssocLinked', 'The site is already an associated site of the application.'),
	('ProjectApplet', 'AssocAsPrimary', 'The site is the primary site of the application.'),
	('ProjectApplet', 'NoAccessAPType', 'You do not have the right to start applications of this type.'),
	('ProjectApplet', 'InvalidApplType', 'Invalid application type'),
	('ProjectApplet', 'ExpiredApplType', 'Application type has expired'),
	('ProjectApplet', 'PriApplDuplicate', 'Duplicate of primary applicant'),
	('ProjectApplet', 'InvldJobEstName', 'Invalid Job Estimation Name'),
	('ProjectApplet', 'ExpiredPlanAppl', 'Expired Planning Application'),
	('ProjectApplet', 'ReqdApplicant', 'Applicant is required'),
	('ProjectApplet', 'ReqdPrimarySite', 'Primary Site is required'),
	('ProjectApplet', 'ReqdAssocSite', 'Associated Site is required'),
	('ProjectApplet', 'NegativePlan', 'The number of plans cannot be negative.'),
	('ProjectApplet', 'NegativePage', 'The number of pages cannot be negative.'),
	('CDRStartApplicationAppletBase', 'AccountHolderRequired', 'One applicant must be responsible for the account.'),
	('ProjectApplet', 'AcctGenNumberSetup', 'The account number could not be made: set up account numbering first.');

-- Jobs 27 to 31: valuation, deposits, transactions, application details, models and options
-- Use groups, construction types and modifiers of the valuation set-ups. The set-up of
-- BLD-2026-0001's valuation is R-3 / V-B / STD; the premium one gives 1500 x 120 x 1.1 = 198000.
INSERT INTO usegroup (code, description) VALUES
	('R-3', 'Residential, one and two family'),
	('B', 'Business');
INSERT INTO constructiontype (code, description) VALUES
	('V-B', 'Wood frame, unprotected'),
	('II-B', 'Noncombustible, unprotected');
INSERT INTO valuationmodifier (code, description, valuationmodifier) VALUES
	('STD', 'Standard finish', 1.000),
	('PREM', 'Premium finish', 1.100);
UPDATE valuationsetup s SET usegroupkey = u.usegroupkey, constructiontypekey = c.constructiontypekey, valuationmodifierkey = m.valuationmodifierkey
FROM (VALUES ('RESADD', 'R-3', 'V-B', 'STD'), ('FIXED', 'B', 'II-B', 'STD')) AS x (setup, usegroup, constructiontype, modifier)
JOIN usegroup u ON u.code = x.usegroup
JOIN constructiontype c ON c.code = x.constructiontype
JOIN valuationmodifier m ON m.code = x.modifier
WHERE s.code = x.setup;
INSERT INTO valuationsetup (code, description, multiplier, usesquarefootage, usegroupkey, constructiontypekey, valuationmodifierkey)
SELECT 'RESPREM', 'Residential addition, premium finish', 120, true, u.usegroupkey, c.constructiontypekey, m.valuationmodifierkey
FROM usegroup u, constructiontype c, valuationmodifier m WHERE u.code = 'R-3' AND c.code = 'V-B' AND m.code = 'PREM';
UPDATE valuation v SET multiplier = s.multiplier FROM valuationsetup s WHERE s.valuationsetupkey = v.valuationsetupkey;

-- A deposit and the fee transactions of BLD-2026-0001.
INSERT INTO deposit (applicationkey, deposittype, amount, balance, depositdatetime, comments)
SELECT applicationkey, 'Plan review deposit', 500, 150, '2026-01-12 09:40', 'Taken at intake'
FROM projectapplication WHERE applicationnumber = 'BLD-2026-0001';
INSERT INTO feetransaction (applicationkey, transactiontype, description, amount, transactiondatetime)
SELECT p.applicationkey, x.transactiontype, x.description, x.amount, x.at
FROM projectapplication p
JOIN (VALUES ('Fee', 'Plan review fee', 350, timestamp '2026-01-12 09:35'), ('Payment', 'Check', -200, timestamp '2026-01-12 09:45'))
	AS x (transactiontype, description, amount, at) ON true
WHERE p.applicationnumber = 'BLD-2026-0001';

-- Model homes of single family applications: what homes and options state; BLD-2026-0001's
-- model home.
INSERT INTO characteristicgroup (code, description) VALUES ('SFR', 'Single family homes');
INSERT INTO modelcharacteristictype (characteristicgroupkey, modeltype, description, displayorder)
SELECT g.characteristicgroupkey, x.modeltype, x.description, x.displayorder
FROM characteristicgroup g
JOIN (VALUES (1, 'Bedrooms', 10), (1, 'Bathrooms', 20), (1, 'Living area (sq ft)', 30), (2, 'Garage bays', 10), (2, 'Added area (sq ft)', 20))
	AS x (modeltype, description, displayorder) ON true
WHERE g.code = 'SFR';
UPDATE projectapplication SET modelcharacteristicgroupkey = (SELECT characteristicgroupkey FROM characteristicgroup WHERE code = 'SFR')
WHERE applicationnumber = 'BLD-2026-0001';
UPDATE projectmodel SET modeltype = 1 WHERE parentmodelkey IS NULL;
INSERT INTO projectmodelcharacteristic (projectmodelkey, modelcharacteristictypekey, value)
SELECT m.projectmodelkey, t.modelcharacteristictypekey, x.value
FROM projectmodel m
JOIN projectapplication p ON p.projectapplicationkey = m.projectapplicationkey
JOIN (VALUES ('Bedrooms', '3'), ('Bathrooms', '2'), ('Living area (sq ft)', '1850')) AS x (description, value) ON true
JOIN modelcharacteristictype t ON t.description = x.description
WHERE p.applicationnumber = 'BLD-2026-0001' AND m.modeltitle = 'Base plan';

-- Texts of the deposits and of the model editors.
INSERT INTO localstring (appletname, stringkey, text) VALUES
	('ProjViewDepositsApplet', 'DepositTitle', 'Deposits'),
	('ProjApplicationModelApplet', 'ModelTitle', 'Model'),
	('ProjApplicationOptionApplet', 'SaveButtonText', 'Save');

-- Jobs 8, 19 and 23: condition types, conditions, multi-approval, group plan-copy conditions
-- Condition types of building applications (VARIANCE needs a supervisor's approval; NOISE has
-- expired) and of electrical ones.
UPDATE conditiontype SET applicationtypekey = (SELECT applicationtypekey FROM applicationtype WHERE applicationtype = 'BUILDING'),
	effectivedate = '2020-01-01', expiredate = '2099-12-31'
WHERE code IN ('SETBACK', 'HOURS');
INSERT INTO conditiontype (code, description, applicationtypekey, effectivedate, expiredate, issupervisorapprovalrequired)
SELECT x.code, x.description, t.applicationtypekey, x.effectivedate::timestamp, x.expiredate::timestamp, x.supervisor
FROM (VALUES
	('VARIANCE', 'Variance from the zoning code', 'BUILDING', '2020-01-01', '2099-12-31', true),
	('NOISE', 'Noise limits of the old by-law', 'BUILDING', '2020-01-01', '2024-12-31', false),
	('GROUNDING', 'Grounding to be inspected', 'ELECTRICAL', '2020-01-01', '2099-12-31', false)
) AS x (code, description, applicationtype, effectivedate, expiredate, supervisor)
JOIN applicationtype t ON t.applicationtype = x.applicationtype;

-- The employee the start user is, and a supervisor who approves with user lcarter, password
-- "approve".
INSERT INTO employee (employeeid, name, issupervisor) VALUES ('E050', 'Administrator', false), ('E300', 'Lee Carter', true);
INSERT INTO appuser (username, fullname) VALUES ('lcarter', 'Lee Carter');
UPDATE appuser u SET employeekey = e.employeekey,
	passwordhash = CASE WHEN u.username = 'lcarter' THEN encode(sha256(convert_to('lcarter:approve', 'UTF8')), 'hex') END
FROM (VALUES ('admin', 'E050'), ('lcarter', 'E300')) AS x (username, employeeid)
JOIN employee e ON e.employeeid = x.employeeid
WHERE u.username = x.username;

-- Jobs 7, 16, 17, 18 and 26: status codes, change of status and milestone, status checks,
-- application status, supervisor override
-- Status codes can be given from 2000 to 2099; the codes each type allows (plumbing permits are
-- not approved: they go from open to issued).
UPDATE projectstatuscode SET effectivedate = '2000-01-01', expiredate = '2099-12-31';
INSERT INTO statuscodelink (statuscodekey, applicationtypekeykey)
SELECT s.projectstatuscodekey, t.applicationtypekey
FROM projectstatuscode s, applicationtype t
WHERE s.code IN ('OPEN', 'APPROVED', 'ISSUED', 'FINALED', 'VOID') AND NOT (t.applicationtype = 'PLUMBING' AND s.code = 'APPROVED');

-- The status each milestone gives, and what it is about.
UPDATE processstate p SET projectapplicationstatuskey = s.projectstatuscodekey, comments = x.comments
FROM (VALUES
	('INTAKE', 'OPEN', 'The application is taken in and checked for completeness.'),
	('PLAN REVIEW', 'OPEN', 'The plans are reviewed: the reviews approved, the conditions met and the fees paid, the permit can be issued.'),
	('ISSUANCE', 'APPROVED', 'The permit is issued once its fees are paid.'),
	('INSPECTION', 'ISSUED', 'The work is inspected: every inspection must pass.'),
	('FINAL', 'FINALED', 'The permit is finaled.')
) AS x (code, status, comments)
JOIN projectstatuscode s ON s.code = x.status
WHERE p.code = x.code;
UPDATE processstate SET projectapplicationstatuskey = (SELECT projectstatuscodekey FROM projectstatuscode WHERE code = 'ISSUED')
WHERE code = 'ISSUANCE' AND applicationtypekey = (SELECT applicationtypekey FROM applicationtype WHERE applicationtype = 'PLUMBING');

-- The status checks of the milestones (checktype 2 condition, 4 fee, 5 inspection, 6 review). The
-- footing inspection check of plan review was withdrawn at the end of 2020.
INSERT INTO processstatestatuscheck (processstatekey, checktype, description, itemtype, passstatus, effectivedate, expiredate)
SELECT ps.processstatekey, x.checktype, x.description, x.itemtype, x.passstatus, x.effectivedate::timestamp, x.expiredate::timestamp
FROM processstate ps
JOIN applicationtype t ON t.applicationtypekey = ps.applicationtypekey
JOIN (VALUES
	('BUILDING', 'PLAN REVIEW', 6, 'Plan reviews approved', '', 'Approved', '2000-01-01', NULL),
	('BUILDING', 'PLAN REVIEW', 2, 'Conditions met', '', 'MET', '2000-01-01', NULL),
	('BUILDING', 'PLAN REVIEW', 4, 'Plan review fees paid', '', '', '2000-01-01', NULL),
	('BUILDING', 'PLAN REVIEW', 5, 'Footing inspection passed', 'Footing', 'Passed', '2000-01-01', '2020-12-31'),
	('BUILDING', 'ISSUANCE', 4, 'Permit fees paid', '', '', '2000-01-01', NULL),
	('BUILDING', 'INSPECTION', 5, 'Inspections passed', '', 'Passed', '2000-01-01', NULL),
	('PLUMBING', 'INSPECTION', 5, 'Inspections passed', '', 'Passed', '2000-01-01', NULL)
) AS x (applicationtype, code, checktype, description, itemtype, passstatus, effectivedate, expiredate)
ON x.applicationtype = t.applicationtype AND x.code = ps.code;

-- A supervisor who may override the milestone of any application (user super, password
-- "override"), and the clerk's password ("counter"): the clerk may not override.
INSERT INTO appuser (username, fullname, passwordhash)
VALUES ('super', 'Permit Supervisor', encode(sha256(convert_to('super:override', 'UTF8')), 'hex'));
UPDATE appuser SET passwordhash = encode(sha256(convert_to('clerk:counter', 'UTF8')), 'hex') WHERE username = 'clerk';
INSERT INTO accessright (userkey, path)
SELECT u.userkey, x.path
FROM appuser u, (VALUES
	('CDR/Project/Application Types'),
	('CDR/Project/Status Codes/Application/View Application/Action Menu/Supervisor Override')
) AS x (path)
WHERE u.username = 'super';

-- Texts of the supervisor override and of the set-up of the next-milestone batch task.
INSERT INTO localstring (appletname, stringkey, text) VALUES
	('ProjSupervisorOverrideApplet', 'NoAccess', 'This user may not override the milestone of the application.'),
	('ProjSupervisorOverrideApplet', 'InvalidPassword', 'The password is not correct.'),
	('ProjSupervisorOverrideApplet', 'InvalidUsername', 'There is no user of that name.'),
	('ProcessNextStateControlApplet', 'InvalidApplType', 'Invalid application type'),
	('ProcessNextStateControlApplet', 'InvalidWorkType', 'Invalid work type'),
	('ProcessNextStateControlApplet', 'InvalidPriority', 'Invalid priority');

-- Jobs 6, 9, 10, 22 and 25: application groups and bulk work
-- Application groups of the Project family (CDRProductFamily 2), and one of the Building family.
INSERT INTO applicationgroup (applicationgroupname, cdrproductfamily) VALUES
	('RIVERSIDE ESTATES', 2),
	('OAK LANE PHASE 1', 2),
	('DOWNTOWN RENOVATION', 1);

-- The texts of the group add.
INSERT INTO localstring (appletname, stringkey, text) VALUES
	('ProjBulkAddApplet', 'BulkAddTitle', 'Group Add'),
	('ProjBulkAddApplet', 'AddressParcelRequired', 'Give the number of applications to create, or a site for each.'),
	('ProjBulkAddApplet', 'SiteNotAllowed', 'The application type needs an asset site, and assets are not available.'),
	('ProjBulkAddApplet', 'DuplicateSiteContinue', 'The site is in the list already. Add it again?'),
	('ProjBulkAddApplet', 'NoAppType', 'Give the application type of the new applications.'),
	('ProjBulkAddApplet', 'SelectProduct', 'Select the product of the new applications first.'),
	('ProjBulkAddApplet', 'CopyPrimarySiteEmpty', 'The source application has no primary site to copy.'),
	('ProjBulkAddApplet', 'NonePrimarySiteRequired', 'The application type needs a primary site.');

-- Job 24: plan copies
-- The text of each copy status (CopyStatus), and the places copies go when they leave the office.
INSERT INTO plancopystatus (copystatus, description) VALUES
	(1, 'Ready for plans'),
	(2, 'Checked in'),
	(3, 'Checked out to a reviewer'),
	(4, 'Checked out to the applicant'),
	(5, 'Checked out to an outside agency');

INSERT INTO planlocation (code, description, issingleplan) VALUES
	('APPLICANT', 'With the applicant', false),
	('OUTSOURCE', 'With an outside plan reviewer', false);

-- Jobs 14, 15 and 33: change site and property, select an associated site, browser information
-- A lot on an address of its own that no application is on yet, and the texts of the change of
-- sites and of the select of a site.
INSERT INTO propertyinformation (propertyid) VALUES ('PR-5001');
INSERT INTO parcel (parcelid, propertykey) SELECT '05-0031-000', propertykey FROM propertyinformation WHERE propertyid = 'PR-5001';
INSERT INTO address (streetnumber, streetname, city, zip, fulladdress, parcelkey)
SELECT '31', 'Birch Court', 'Riverton', '40105', '31 Birch Court, Riverton 40105', parcelkey FROM parcel WHERE parcelid = '05-0031-000';

INSERT INTO localstring (appletname, stringkey, text) VALUES
	('ProjChangeSitePropertyApplet', 'AssocLinked', 'The site is already an associated site of the application.'),
	('ProjChangeSitePropertyApplet', 'AssocAsPrimary', 'The site is the primary site of the application.'),
	('ProjAssociatedPropertySelectApplet', 'SelectPrimary', 'Select the Primary Site'),
	('ProjAssociatedPropertySelectApplet', 'SelectAssociated', 'Select an Associated Site'),
	('ProjAssociatedPropertySelectApplet', 'UpdateAssociated', 'Update an Associated Site'),
	('ProjAssociatedPropertySelectApplet', 'AddressRequired', 'Pick an address.'),
	('ProjAssociatedPropertySelectApplet', 'ParcelRequired', 'Enter a parcel ID.'),
	('ProjAssociatedPropertySelectApplet', 'PropertyRequired', 'Pick a property.'),
	('ProjAssociatedPropertySelectApplet', 'AssetRequired', 'Pick an asset.'),
	('ProjAssociatedPropertySelectApplet', 'AssetIsCurrentlyDisabled', 'The asset of the site cannot be changed: assets are not shown for applications.'),
	('ProjChangeSitePropertyApplet', 'AssetIsCurrentlyDisabled', 'The asset of the site cannot be changed: assets are not shown for applications.');

-- Jobs 11, 12, 13, 20, 21 and 32: application information, applicants, applicant edit,
-- characteristic group, contractor licences, external AP information
-- A characteristic group of town homes, which applications can change to.
INSERT INTO characteristicgroup (code, description) VALUES ('TH', 'Town homes');

-- The licences of Carlos Ruiz, the professional of BLD-2026-0001 (contractor C-100): one of them
-- is associated with the application.
UPDATE identity SET contractorid = 'C-100' WHERE firstname = 'Carlos' AND lastname = 'Ruiz';

INSERT INTO licensetype (code, description) VALUES
	('GENERAL', 'General contractor'),
	('ELECTRICAL', 'Electrical contractor');

INSERT INTO contractorslicense (licensenumber, licensetypekey, licenseekey, expiredate)
SELECT x.licensenumber, t.licensetypekey, i.identitykey, x.expiredate
FROM (VALUES
	('GC-1001', 'GENERAL', timestamp '2027-06-30'),
	('EC-2002', 'ELECTRICAL', timestamp '2026-12-31')
) AS x (licensenumber, licensetype, expiredate)
JOIN licensetype t ON t.code = x.licensetype
JOIN identity i ON i.firstname = 'Carlos' AND i.lastname = 'Ruiz';

INSERT INTO applicantlicensecheck (projectapplicationkey, requiredcontractorlicensekey)
SELECT p.projectapplicationkey, l.contractorslicensekey
FROM projectapplication p, contractorslicense l
WHERE p.applicationnumber = 'BLD-2026-0001' AND l.licensenumber = 'GC-1001';

-- Applicants may be changed at every milestone: the search's change of applicants of one
-- application asks its milestone's ChangeApplicants constraint (constraintcontroltype 12), whose
-- setting Raise (1) lets the change go on.
INSERT INTO cdrconstraint (constraintcontroltype, milestonekey, setting)
SELECT 12, processstatekey, 1 FROM processstate ORDER BY processstatekey;

-- The texts of the change of the characteristic group, and of the change of applicants.
INSERT INTO localstring (appletname, stringkey, text) VALUES
	('ProjChangeCharacteristicGroupApplet', 'DialogTitle', 'Change Model Characteristic Group'),
	('ProjChangeCharacteristicGroupApplet', 'CharacteristicGroupEditBoxLabel', 'Characteristic group'),
	('ProjChangeCharacteristicGroupApplet', 'UnableToChangeCharGroupErrorText', 'The characteristic group cannot change: model homes of the application state values for its characteristics.'),
	('ProjChangeApplicantsApplet', 'ProjChangeApplicantsFailedApplicationsTitle', 'Failed Applications');
