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
