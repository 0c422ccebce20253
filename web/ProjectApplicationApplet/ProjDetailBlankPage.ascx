<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjDetailBlankPage" %>
<div class="blank"></div>
