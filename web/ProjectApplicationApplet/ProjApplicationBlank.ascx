<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationBlank" %>
<div class="blank"></div>
