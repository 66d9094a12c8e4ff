<%@ Page Language="C#" Inherits="NoticeData" %>
